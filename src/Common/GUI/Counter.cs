/*
 * Shows the time left until a target time, as h:mm:ss (or mm:ss under an hour), and counts it down
 * each frame on the unscaled clock. Set(target, true) starts counting at once; Set(target, false)
 * only shows the time, and On(callback) then starts counting and calls back once when zero is
 * reached. Off stops counting and forgets the callback.
 */
using System;
using TMPro;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class Counter : MonoBehaviour
	{
		[SerializeField]
		protected TextMeshProUGUI _text;

		private double _secondsLeft;
		private bool _counting;
		private Action _onFinished;

		public void Set(DateTime target, bool startCounting)
		{
			_secondsLeft = Math.Max(0.0, (target - UnbiasedTime.Instance.Now()).TotalSeconds);
			_counting = startCounting;
			Show();
		}

		public void On(Action onFinished)
		{
			_onFinished = onFinished;
			_counting = true;
		}

		public void Off()
		{
			_counting = false;
			_onFinished = null;
		}

		private void Update()
		{
			if (!_counting)
			{
				return;
			}

			_secondsLeft = Math.Max(0.0, _secondsLeft - Time.unscaledDeltaTime);
			Show();

			if (_secondsLeft <= 0.0)
			{
				_counting = false;
				var callback = _onFinished;
				_onFinished = null;
				if (callback != null)
				{
					callback();
				}
			}
		}

		private void Show()
		{
			// Whole seconds rounded up, so 00:00 shows only at the end; the millisecond allowance
			// absorbs the float error of summed frame times.
			var left = TimeSpan.FromSeconds(Math.Max(0.0, Math.Ceiling(_secondsLeft - 0.001)));
			_text.SetText(left.TotalHours >= 1
				? string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds)
				: string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds));
		}
	}
}
