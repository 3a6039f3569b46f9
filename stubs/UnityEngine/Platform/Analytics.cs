// Stand-in for UnityEngine.Analytics: each event or user setting is logged as one line and accepted.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public enum Gender
    {
        Male,
        Female,
        Unknown
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics: CustomEvent " + customEventName);
            return AnalyticsResult.Ok;
        }

        /// <summary>
        /// Any number of entries is accepted here, while Unity Analytics returns an error result
        /// for an event with too many parameters.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (eventData == null)
                return CustomEvent(customEventName);
            string data = string.Join(", ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Debug.Log("Analytics: CustomEvent " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }

        /// <summary>
        /// The receipt and signature are ignored here.
        /// </summary>
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Debug.Log("Analytics: Transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserGender(Gender gender)
        {
            Debug.Log("Analytics: SetUserGender " + gender);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserBirthYear(int birthYear)
        {
            Debug.Log("Analytics: SetUserBirthYear " + birthYear);
            return AnalyticsResult.Ok;
        }
    }
}
