/*
 * Adapts the AnalyticsProvider interface to Unity Analytics. Birth year and gender go to the user
 * setters, every LogEvent overload becomes a custom event with its parameters gathered in a
 * dictionary, and purchases become transactions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Zalvevex.Common
{
	public class UnityAnalyticsProvider : AnalyticsProvider
	{
		protected string _id = "unityAnalytics";
		
		public override string Id { get{return _id;} }
		
		public override void Initialize()
		{}
		
		public override void SetBirthYear(int birthYear)
		{
			Analytics.SetUserBirthYear(birthYear);
		}

		public override void SetGender(string gender)
		{
			Gender analyticsGender;
			
			// Matching compares against the lowercase enum names, so only an exact "male" or
			// "female" is mapped, while "Male", an empty string or null give Unknown.
			if(gender == Gender.Male.ToString().ToLower())
				analyticsGender = Gender.Male;
			else if(gender == Gender.Female.ToString().ToLower())
				analyticsGender = Gender.Female;
			else
				analyticsGender = Gender.Unknown;
			
			Analytics.SetUserGender(analyticsGender);
		}
		
		public override void LogEvent(string evt)
		{
			Analytics.CustomEvent(evt, new Dictionary<string, object>());
		}
		public override void LogEvent(string evt, string paramKey, string paramValue)
		{
			Analytics.CustomEvent(evt, new Dictionary<string, object>(){{paramKey, paramValue}});
		}
		public override void LogEvent(string evt, string paramKey, object paramValue)
		{
			Analytics.CustomEvent(evt, new Dictionary<string, object>(){{paramKey, paramValue}});
		}
		public override void LogEvent(string evt, Dictionary<string, object> parameters)
		{
			Analytics.CustomEvent(evt, parameters);
		}
		
		public override void LogInAppPurchase(string evt, string transId, string productId, double price, string currencyCode, string receipt = null, string signature = null)
		{
			// Only the product id, price, currency, receipt and signature reach the transaction,
			// and the price is converted from double to decimal.
			Analytics.Transaction(productId, Convert.ToDecimal(price), currencyCode, receipt, signature);
		}
	}
}
