/*
 * Schedules local notifications on the phone. There is no phone OS here, so a scheduled
 * notification is kept and logged; one with the same text replaces the earlier one, as a
 * rescheduled reminder would.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	public class NotificationManager : Manager<NotificationManager>
	{
		private readonly Dictionary<string, DateTime> _scheduled = new Dictionary<string, DateTime>();

		public void RegisterNotification(DateTime time, string text)
		{
			_scheduled[text] = time;
			Debug.Log("Notification scheduled for " + time.ToString("yyyy-MM-dd HH:mm:ss") + ": " + text);
		}
	}
}
