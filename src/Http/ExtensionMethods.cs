/*
 * Extension helpers that log dictionaries, parse date strings and turn a TimeSpan into a short
 * display string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zalvevex.Http
{
  public static class ExtensionMethods
  {
    public static string Print(this Dictionary<string, object> dict)
    {
      // A null dictionary and an empty one both give the same fixed text; otherwise each pair
      // becomes "key: value; " in enumeration order.
      if (dict != null && dict.Count > 0)
      {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (KeyValuePair<string, object> keyValuePair in dict)
          stringBuilder.AppendFormat("{0}: {1}; ", keyValuePair.Key, keyValuePair.Value);
        return stringBuilder.ToString();
      }
      return "Empty dictionary";
    }

    public static DateTime IsoStrToDateTime(this string isoString)
    {
      return DateTime.Parse(isoString);
    }

    public static string ToFormattedString(this TimeSpan ts, int significantDigits, string daysFormat = "{0}d", string hoursFormat = "{0}h", string minutesFormat = "{0}m", string secondsFormat = "{0:00}s")
    {
      int unitsPrinted = 0;
      StringBuilder stringBuilder = new StringBuilder();
      if (ts.Days > 0)
      {
        stringBuilder.Append(string.Format(daysFormat, ts.Days));
        ++unitsPrinted;
      }
      // A unit prints when a larger unit already printed or it is itself non-zero, until
      // significantDigits units are used, so 1d 0h 5m with 2 gives "1d0h".
      if (unitsPrinted < significantDigits && (unitsPrinted > 0 || ts.Hours > 0))
      {
        stringBuilder.Append(string.Format(hoursFormat, ts.Hours));
        ++unitsPrinted;
      }
      if (unitsPrinted < significantDigits && (unitsPrinted > 0 || ts.Minutes > 0))
      {
        stringBuilder.Append(string.Format(minutesFormat, ts.Minutes));
        ++unitsPrinted;
      }
      if (unitsPrinted < significantDigits && (unitsPrinted > 0 || ts.Seconds > 0))
      {
        stringBuilder.Append(string.Format(secondsFormat, ts.Seconds));
        ++unitsPrinted;
      }
      // Output is empty when the span has no whole days and either less than one second remains or
      // significantDigits is 0 or less; it then shows one second, "01s" with the default format.
      if (stringBuilder.Length == 0)
        stringBuilder.Append(string.Format(secondsFormat, 1));
      return stringBuilder.ToString();
    }
  }
}
