/*
 * Tracks the longest stretch of distance covered without jumping. _swimmingStarted marks the score
 * where the current stretch began, and ScoreChanged measures from it while the player is not in
 * the air. JumpStarted banks the stretch into _currentRecord and zeroes it. JumpEnded starts a new
 * stretch at the player's current distance. GameEnded folds the banked best back into
 * _distanceMade, so CurrentProgress shows the best stretch between games. Only the goal and
 * distance are serialized.
 */
using Opencoding.Console;
using UnityEngine;
using System.Collections.Generic;
using Zalvevex.DolphyDash;
using System;
using System.Globalization;
using System.Xml.Serialization;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash {

	[Serializable]
	public class QuestNoJump : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _distanceRequired;
		[SerializeField]
		private int _distanceMade;

		/// <summary>
		/// The best stretch kept aside while _distanceMade measures the current stretch.
		/// </summary>
		private int _currentRecord;
		/// <summary>
		/// The score at which the current stretch began.
		/// </summary>
		private int _swimmingStarted;
		private int _steps;
		private bool _isInAir = false;


		public override void Init(QuestSpecification specification)
		{
			if (!_initialised && !string.IsNullOrEmpty(specification.param)) {
				string[] split = specification.param.Split(',');
				int distanceRequired;
				if (int.TryParse(split[0], out distanceRequired)) {
					if (distanceRequired > 0) {
						_distanceRequired = distanceRequired;
					}
				}
				
				float factor;
				if (split.Length > 1 && float.TryParse (split [1], NumberStyles.Float, CultureInfo.InvariantCulture, out factor)) {
					if (factor > 0f) {
						_distanceRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * factor);
					}
				}
				_distanceRequired = Utility.Round(_distanceRequired, 2);
				_initialised = true;
			}
			// Integer division comes before rounding: goal 750 gives 7 steps, and 150 gives 2
			// after the minimum.
			_steps = (int)Mathf.Max (2f, Mathf.Round (_distanceRequired / 100));
			PlayerMovementComponent.JumpStarted.Add(JumpStarted);
			PlayerMovementComponent.JumpEnded.Add(JumpEnded);
			PlayerScoreComponent.ScoreChanged.Add(ScoreChanged);
			GameMaster.GameEnded.Add(GameEnded);
			GameMaster.GameStarted.Add(GameStarted);
			base.Init(specification);
		}
		
		public override void RemoveHandlers()
		{
			PlayerMovementComponent.JumpStarted.Remove(JumpStarted);
			PlayerMovementComponent.JumpEnded.Remove(JumpEnded);
			PlayerScoreComponent.ScoreChanged.Remove(ScoreChanged);
			GameMaster.GameEnded.Remove(GameEnded);
			GameMaster.GameStarted.Remove(GameStarted);
			base.RemoveHandlers();
		}

		private void GameStarted()
		{
			// Saves the best so far before resetting, so the first stretch of the game is measured
			// from score 0 until a jump ends.
			_currentRecord = _distanceMade;
			_distanceMade = 0;
			_swimmingStarted = 0;
		}
		
		private void GameEnded() {
			_distanceMade = Mathf.Max(_currentRecord, _distanceMade);
		}

		private void ScoreChanged (int aCurrentScore)
		{
			if(!_isInAir)
			{
				// The stretch is the score gained since the last landing: landing at 420 with a
				// current score of 500 gives 80.
				int score = aCurrentScore - _swimmingStarted;
				if(score > _distanceMade)
				{
					int previousAmountMade = _distanceMade;
					_distanceMade = score;
					// Reaching the goal clamps the distance and completes the quest. Otherwise a
					// notification appears only when _steps × distance / goal changes: with 7
					// steps and goal 750, 100 to 120 goes from 0 to 1 and notifies.
					if (_distanceMade >= _distanceRequired)
					{
						_distanceMade = _distanceRequired;
						Completed();
						NotificationLabel.Instance.ShowNotification(ToString(),LocalizationManager.GetLocalizedText("Completed"));
					}
					else if ((_steps * previousAmountMade / _distanceRequired) != (_steps * _distanceMade / _distanceRequired))
					{
						NotificationLabel.Instance.ShowNotification(ToString(),"{0}/{1}",_distanceMade, GoalProgress);
					}						
				}
			}
		}

		private void JumpEnded ()
		{
			_isInAir = false;
			// The stretch ended by this jump was already banked by JumpStarted, so zeroing here
			// loses nothing.
			_swimmingStarted = Manager<PlayerScoreComponent>.Instance.Distance;
			_distanceMade = 0;
		}

		private void JumpStarted ()
		{
			_isInAir = true;
			// Banks the stretch before zeroing it, so a long stretch ended by a jump still counts
			// toward the best that GameEnded restores.
			_currentRecord = Mathf.Max(_currentRecord, _distanceMade);
			_distanceMade = 0;
		}
				
		public override int GoalProgress
		{
			get
			{
				return _distanceRequired;
			}
		}
		
		public override int CurrentProgress
		{
			get
			{
				return _distanceMade;
			}
		}

		public override string ToString ()
		{
			return string.Format(LocalizationManager.GetLocalizedText(Specification.descriptionCode),_distanceRequired);
		}
	}
}
