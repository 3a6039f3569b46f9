using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Defines a provider of analytics functionality
	/// </summary>
	public abstract class AnalyticsProvider : MonoBehaviour
	{
		/// <summary>
		/// Get a proper name that identifies this provider
		/// </summary>
		public abstract string Id { get; }


		/// <summary>
		/// Initialize this provider process, when everything is ready (unity network, managers, etc.)
		/// </summary>
		public abstract void Initialize();

		/// <summary>
		/// Set the gender (aim to resolve information queries "by gender")
		/// </summary>
		public abstract void SetGender(string gender);

		/// <summary>
		/// Set the year the user was born (player_age param for Revolver)
		/// </summary>
		public abstract void SetBirthYear(int birthYear);
		
		/// <summary>
		/// Log simple event
		/// </summary>
		public abstract void LogEvent(string evt);
		
		/// <summary>
		/// Log a single parameter event
		/// </summary>
		public abstract void LogEvent(string evt, string paramKey, string paramValue);
		
		/// <summary>
		/// Log custom event
		/// </summary>
		public abstract void LogEvent(string evt, string paramKey, object paramValue);

		/// <summary>
		/// Log a multiple parameters event
		/// </summary>
		public abstract void LogEvent(string evt, Dictionary<string, object> parameters);

		/// <summary>
		/// Log In-App payment data
		/// </summary>
		public abstract void LogInAppPurchase(string evt, string transId, string productId, double price, string currencyCode, string receipt = null, string signature = null);
	}
}
