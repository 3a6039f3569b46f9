using UnityEngine;
using System;

namespace Zalvevex.Common
{
	/// <summary>
	/// Incentivized Ad Timer is used to avoid unrealistic revenue due to automatic Rewarded Ad watch requests. This disables automatic Rewarded Ad watch requests during a period of time.
	/// </summary>
	public class IncentivizedAdTimer 
	{
		#region Variables

		/// <summary>
		/// The timer task which keeps track of our timer
		/// </summary>
		Timer.Task _timerTask;
		/// <summary>
		/// The callback passed to this timer
		/// </summary>
		Action _externalCallback;

		#endregion

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="Zalvevex.Common.IncentivizedAdTimer"/> class.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public IncentivizedAdTimer(Action callback)
		{
			_externalCallback = callback;
		}

		#endregion

		#region Logic

		/// <summary>
		/// Runs the timer and calls a passed callback after a set timeout
		/// </summary>
		public void RunTimer(float delay)
		{
			StopTimer();
			_timerTask = Timer.InvokeDelayed(delay, Callback, true);
		}

		/// <summary>
		/// Stops the timer
		/// </summary>
		public void StopTimer()
		{
			if (_timerTask != null) _timerTask.Abort();
		}

		/// <summary>
		/// Invokes an external callback
		/// </summary>
		private void Callback()
		{
			_externalCallback.Invoke();
		}

		#endregion
	}

}
