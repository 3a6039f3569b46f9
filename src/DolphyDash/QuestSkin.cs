/*
 * Tracks distance scored while wearing one target skin, summed over all games played in it. Init
 * picks the target once from the bought skins other than the equipped one, then subscribes to game
 * start and score changes. GameStarted decides whether this game counts by comparing the equipped
 * skin with the target, and snapshots the stored distance. ScoreChanged adds the run's score to
 * that snapshot while the game counts. _currentScore, _steps and _isActive are not serialized and
 * are rebuilt by Init and GameStarted.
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
	public class QuestSkin : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _distanceRequired;
		[SerializeField]
		private int _distanceMade;

		[SerializeField]
		private int _targetSkinId;

		/// <summary>
		/// Distance stored before the current game, used as the base for that game's scores.
		/// </summary>
		private int _currentScore;
		private int _steps;
		private bool _isActive;

		public override void Init (QuestSpecification specification)
		{
			if (!_initialised && !string.IsNullOrEmpty (specification.param)) {
				string[] split = specification.param.Split (',');
				int distanceRequired;
				if (int.TryParse (split [0], out distanceRequired)) {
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

				// With only one skin bought there is no other skin to choose, and _targetSkinId
				// keeps its current value.
				if(Manager<SkinManager>.Instance.SkinsBoughtCount > 1) {
					// Random.Range with int arguments excludes the upper bound, so with 3 skins
					// bought randomResult is 0 or 1. The loop skips unbought skins and the
					// equipped one. It stops at the candidate that drives the counter below zero:
					// with candidates 1 and 4 and randomResult 1, skin 4 is chosen.
					int randomResult = UnityEngine.Random.Range(0,Manager<SkinManager>.Instance.SkinsBoughtCount - 1);
					for(int i=0; i < SkinManager.SkinsCount; i++) {
						if(Manager<SkinManager>.Instance.IsSkinBought((Skin)i)) {
							if(Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Name != (Skin)i) {
								if (--randomResult < 0) {
									_targetSkinId = i;
									break;
								}
							}
						}
					}
				}
				_initialised = true;
			}
			_steps = (int)Mathf.Max (2f, Mathf.Round (_distanceRequired / 100));
			GameMaster.GameStarted.Add (GameStarted);
			PlayerScoreComponent.ScoreChanged.Add (ScoreChanged);
			base.Init (specification);
		} 

		public override bool IsPossible ()
		{
			// Uses the same condition under which Init picks a target.
			return Manager<SkinManager>.Instance.SkinsBoughtCount > 1;
		}

		public override void RemoveHandlers ()
		{
			GameMaster.GameStarted.Remove (GameStarted);
			PlayerScoreComponent.ScoreChanged.Remove (ScoreChanged);
			base.RemoveHandlers ();
		}

		private void GameStarted ()
		{
			// A game started in any other skin leaves this false, so all of its scores are
			// ignored.
			_isActive = Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Name == (Skin)_targetSkinId;
			_currentScore = _distanceMade;
		}

		private void ScoreChanged (int score)
		{
			if (_isActive) {
				// The run's score adds to the stored distance: 200 from earlier games plus a score
				// of 90 gives 290.
				int newScore = _currentScore + score;
				if (newScore > _distanceMade) {
					int previousAmountMade = _distanceMade;
					_distanceMade = newScore;
					// Reaching the goal clamps and completes. Otherwise a notification appears
					// only when the step bucket _steps × distance / goal changes.
					if (_distanceMade >= _distanceRequired) {
						_distanceMade = _distanceRequired;
						Completed ();
						NotificationLabel.Instance.ShowNotification (ToString (), LocalizationManager.GetLocalizedText ("Completed"));
					} else if ((_steps * previousAmountMade / _distanceRequired) != (_steps * _distanceMade / _distanceRequired)) {
						NotificationLabel.Instance.ShowNotification (ToString (), "{0}/{1}", _distanceMade, GoalProgress);
					}						
				}
			}
		}

		public override int GoalProgress {
			get {
				return _distanceRequired;
			}
		}
		
		public override int CurrentProgress {
			get {
				return _distanceMade;
			}
		}
				
		public override string ToString () {
			// The goal fills {0}, and {1} gets the localized name of the target skin, looked up
			// with the key "<skin>_skinName".
			return string.Format (LocalizationManager.GetLocalizedText (Specification.descriptionCode), _distanceRequired, LocalizationManager.GetLocalizedText (string.Format("{0}_skinName",(Skin)_targetSkinId)));
		}
	}
}
