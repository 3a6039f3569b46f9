/*
 * Implements a quest that counts somersaults toward a target, either in total or as a best single
 * run. Init parses the target from the spec's comma-separated param once and subscribes to game
 * and animation events. RemoveHandlers mirrors those subscriptions. SomersaultDone counts progress
 * and completes the quest. JumpEnded shows the progress notification after the jump that made it,
 * not mid-air.
 */
using System;
using System.Globalization;
using Zalvevex.Common;
using UnityEngine;

using Random = UnityEngine.Random;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class QuestSomersault : QuestWithAwardImplementation
	{
		#region Fields

		[SerializeField]
		private int _somersaultsRequired;

		[SerializeField]
		private int _somersaultsMade;

		[SerializeField]
		private bool _inOneRun;

		private int _currentScore;
		private bool _progressed;

		#endregion

		public override void Init(QuestSpecification specification)
		{
			// Parsing happens only once; later Init calls keep the serialized values and only
			// re-register handlers.
			if (!_initialised && !String.IsNullOrEmpty(specification.param))
			{
				string[] values = specification.param.Split(',');
				if (values.Length > 0)
				{
					int somersaultsRequired;
					if (Int32.TryParse(values[0], out somersaultsRequired) && somersaultsRequired > 0)
					{
						_somersaultsRequired = somersaultsRequired;
					}
					if (values.Length > 1)
					{
						float multiplier;
						if (Single.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out multiplier) && multiplier > 0)
						{
							// The target grows with the player's level above the spec's minimum.
							// E.g. param "5,0.5" at level 7 with minimum 3 gives 5 + (int)(4 *
							// 0.5) = 7. The cast truncates toward zero.
							_somersaultsRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * multiplier);
						}
					}
				}
				_initialised = true;
			}

			// _inOneRun is refreshed before subscribing, so RemoveHandlers later removes exactly
			// what was added here.
			_inOneRun = specification.inOneRun;

			if (_inOneRun)
			{
				GameMaster.GameStarted.Add(GameStarted);
				GameMaster.GameEnded.Add(GameEnded);
			}
			PlayerMovementComponent.JumpEnded.Add(JumpEnded);
			DolphinAnimationEvents.SomersaultDone.Add(SomersaultDone);

			base.Init(specification);
		}

		private void JumpEnded()
		{
			if (_progressed)
			{
				_progressed = false;
				NotificationLabel.Instance.ShowNotification(ToString(), "{0}/{1}", _somersaultsMade, _somersaultsRequired);
			}
		}

		public override void RemoveHandlers()
		{
			if (_inOneRun)
			{
				GameMaster.GameStarted.Remove(GameStarted);
				GameMaster.GameEnded.Remove(GameEnded);
			}
			PlayerMovementComponent.JumpEnded.Remove(JumpEnded);
			DolphinAnimationEvents.SomersaultDone.Remove(SomersaultDone);

			base.RemoveHandlers();
		}

		private void GameStarted()
		{
			// The running total is saved, and in one-run mode the counter restarts, so during a
			// run it counts only that run.
			_currentScore = _somersaultsMade;
			if (_inOneRun)
			{
				_somersaultsMade = 0;
			}
		}

		private void GameEnded()
		{
			if (_inOneRun)
			{
				// Keeps the better of the saved best and this run. E.g. best 3, this run 2, so
				// progress stays 3.
				_somersaultsMade = Math.Max(_currentScore, _somersaultsMade);
			}
		}

		private void SomersaultDone()
		{
			// The flag defers the progress notification until JumpEnded.
			_progressed = true;
			++_somersaultsMade;
			if (_somersaultsMade >= _somersaultsRequired)
			{
				// The count is clamped so progress never shows more than the target.
				_somersaultsMade = _somersaultsRequired;
				Completed();
				NotificationLabel.Instance.ShowNotification(ToString(), LocalizationManager.GetLocalizedText("Completed"));
			}
		}

		#region Properties

		/// <summary>
		/// The target and current count both feed the base quest's progress display.
		/// </summary>
		public override int GoalProgress { get { return _somersaultsRequired; } }
		public override int CurrentProgress { get { return _somersaultsMade; } }

		#endregion

		public override string ToString()
		{
			String result = LocalizationManager.GetLocalizedText(Specification.descriptionCode);
			if (_inOneRun)
			{
				// The localized one-run suffix is appended to the description.
				result += LocalizationManager.GetLocalizedText("inOneRun");
			}
			return result;
		}
	}
}
