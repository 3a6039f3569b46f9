/*
 * Tracks distance scored toward a goal, either summed across games or as the best single run. Init
 * parses and scales the goal once, then derives _steps, the number of progress buckets that
 * trigger notifications. ScoreChanged receives the current run's score. Before each run,
 * GameStarted copies the stored distance into _currentScore. In cumulative mode that copy is the
 * base the run's score is added to. In one-run mode it is the previous best, which GameEnded
 * restores. Reaching the goal clamps the distance to it and calls Completed.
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
	public class QuestDistance : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _distanceRequired;
		[SerializeField]
		private int _distanceMade;
		[SerializeField]
		private bool _inOneRun;

		/// <summary>
		/// Not serialized; it holds a meaningful value only after GameStarted has run for the
		/// current game.
		/// </summary>
		private int _currentScore;
		private int _steps;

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
			// _distanceRequired / 100 is integer division before rounding. A goal of 750 gives 7
			// steps, while 150 gives 1, which is raised to the minimum of 2.
			_steps = (int)Mathf.Max (2f, Mathf.Round (_distanceRequired / 100));
			PlayerScoreComponent.ScoreChanged.Add(ScoreChanged);
			_inOneRun = specification.inOneRun;
			GameMaster.GameStarted.Add(GameStarted);
			GameMaster.GameEnded.Add(GameEnded);
			base.Init(specification);
		}
		
		public override void RemoveHandlers()
		{
			PlayerScoreComponent.ScoreChanged.Remove(ScoreChanged);
			GameMaster.GameStarted.Remove(GameStarted);
			GameMaster.GameEnded.Remove(GameEnded);
			base.RemoveHandlers();
		}

		private void GameStarted()
		{
			// The snapshot must come before the reset below, or the previous best in one-run mode
			// would be lost.
			_currentScore = _distanceMade;
			if (_inOneRun) {
				_distanceMade = 0;
			}
		}
		
		private void GameEnded() {
			if (_inOneRun) {
				// Restores the earlier best if this run fell short of it: best 400 and run 250
				// leave 400.
				_distanceMade = Mathf.Max(_currentScore, _distanceMade);
			}
		}

		private void ScoreChanged (int score)
		{
			if (_inOneRun)
			{
				if(score > _distanceMade)
				{
					int previousAmountMade = _distanceMade;
					_distanceMade = score;
					// Reaching the goal clamps the distance to it. Otherwise a notification
					// appears only when progress crosses into a new step bucket. With goal 750 and
					// 7 steps, going from 100 (7×100/750 = 0) to 120 (840/750 = 1) notifies, but
					// 120 to 200 stays in bucket 1 and does not.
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
			else
			{
				// The run's score is added to the total stored before the run: 300 earlier plus a
				// score of 50 gives 350. The same clamping and step rules as above follow.
				int newScore = _currentScore + score;
				if(newScore > _distanceMade)
				{
					int previousAmountMade = _distanceMade;
					_distanceMade = newScore;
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
			// The goal fills {0} of the description, and one-run quests get the localized suffix
			// appended.
			string message = string.Format (LocalizationManager.GetLocalizedText (Specification.descriptionCode), _distanceRequired);
			if(_inOneRun) {
				message = message + LocalizationManager.GetLocalizedText("inOneRun");
			}
			return message;
		}
	}
}
