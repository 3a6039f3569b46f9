/*
 * Implements a quest to collect a number of fish within a sliding time window. Init parses, once,
 * the count and window length from the spec's param, each optionally scaled by level, and
 * subscribes to pickups and game end. Each pickup is timestamped, stamps older than the window are
 * dropped, and the best window count is kept as the record; reaching the target completes the
 * quest. Progress notifications are delayed and replaced by later pickups so they don't cut into
 * queued notifications.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;

using Random = UnityEngine.Random;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class QuestTime : QuestWithAwardImplementation
	{
		#region Fields

		[SerializeField]
		private int _collectRequired;

		[SerializeField]
		private int _record;

		[SerializeField]
		private int _timeLimit;

		/// <summary>
		/// The list holds pickup times (Time.time) in ascending order for the current game; it is
		/// cleared at game end.
		/// </summary>
		private readonly List<float> _timeStamps = new List<float>();
		/// <summary>
		/// This is the pending delayed notification; it is aborted whenever a newer pickup or
		/// completion supersedes it.
		/// </summary>
		private Timer.Task _timerTask;

		#endregion

		public override void Init(QuestSpecification specification)
		{
			if (!_initialised && !String.IsNullOrEmpty(specification.param))
			{
				string[] values = specification.param.Split(',');
				if (values.Length > 0)
				{
					int collectRequired;
					if (Int32.TryParse(values[0], out collectRequired) && collectRequired > 0)
					{
						_collectRequired = collectRequired;
					}
					if (values.Length > 1)
					{
						float multiplier;
						if (Single.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out multiplier) && multiplier > 0)
						{
							// E.g. param "10,1,30,2" at level 5 with minimum 3 gives 10 + 2 = 12
							// fish within 30 + 4 = 34 seconds.
							_collectRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * multiplier);
						}
					}
				}
				// The time-limit fields are optional: the third value sets the window and the
				// fourth scales it by level like the count.
				if (values.Length > 2)
				{
					int timeLimit;
					if (Int32.TryParse(values[2], out timeLimit) && timeLimit > 0)
					{
						_timeLimit = timeLimit;
					}
					if (values.Length > 3)
					{
						float multiplier;
						if (Single.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out multiplier) && multiplier > 0)
						{
							_timeLimit += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * multiplier);
						}
					}
				}
				_initialised = true;
			}

			GameMaster.GameEnded.Add(GameEnded);
			PlayerScoreComponent.FishPickedUp.Add(FishPickedUp);

			base.Init(specification);
		}

		public override void RemoveHandlers()
		{
			GameMaster.GameEnded.Remove(GameEnded);
			PlayerScoreComponent.FishPickedUp.Remove(FishPickedUp);

			base.RemoveHandlers();
		}

		private void GameEnded()
		{
			_timeStamps.Clear();
		}

		private void FishPickedUp()
		{
			float curTime = Time.time;

			_timeStamps.Add(curTime);
			// The stamp just added is never outside a non-negative window, so the loop stops
			// before the list empties. E.g. limit 5 and stamps 1, 3, 7: at 7 the stamp 1 is
			// dropped (1 < 2) and 3 stays, giving a count of 2.
			while (_timeStamps[0] < curTime - _timeLimit)
			{
				_timeStamps.RemoveAt(0);
			}
			int count = _timeStamps.Count;
			// Only a new best window updates the record, so CurrentProgress never goes down.
			if (count > _record)
			{
				_record = count;
				if (_record >= _collectRequired)
				{
					Completed();
					if (_timerTask != null) _timerTask.Abort();
					NotificationLabel.Instance.ShowNotification(ToString(), LocalizationManager.GetLocalizedText("Completed"));
					return;
				}
			}
			// Wait, not to interrupt notification of completion
			if (_timerTask != null) _timerTask.Abort();
			// The delay grows with the notification queue, e.g. one queued gives 2 + 2 * 1 = 4 s;
			// aborting the previous task leaves just the latest pickup's update.
			_timerTask = Timer.InvokeDelayed(2 + 2 * NotificationLabel.Instance.QueueLength, ShowNotification, false);
		}

		private void ShowNotification()
		{
			// This shows the current window count at fire time, not the record.
			NotificationLabel.Instance.ShowNotification(ToString(), "{0}/{1}", _timeStamps.Count, GoalProgress);
		}

		#region Properties

		public override int GoalProgress { get { return _collectRequired; } }

		public override int CurrentProgress { get { return _record; } }

		#endregion

		public override string ToString()
		{
			// The description is a format string filled with the fish count and the time limit in
			// seconds.
			return String.Format(LocalizationManager.GetLocalizedText(Specification.descriptionCode), _collectRequired, _timeLimit);
		}
	}
}
