/*
 * Counts shark attacks the player gets through with no jump and no gold rush starting in between.
 * SharkAttackStarted raises the _succeded flag. A jump or a gold rush start clears it through
 * QuestFailed. SharkAttackEnded counts the attack only if the flag is still set. In one-run mode
 * the count restarts each game and the best game is kept in _record for CurrentProgress. Otherwise
 * the serialized count accumulates across games.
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
	public class QuestSharknado : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _sharknadosRequired;
		[SerializeField]
		private int _sharknadosMade;
		[SerializeField]
		private int _record;
		/// <summary>
		/// Not serialized; it carries state only between the start and end of a shark attack.
		/// </summary>
		private bool _succeded = false;
		[SerializeField]
		private bool _inOneRun;
		
		public override void Init (QuestSpecification specification)
		{
			if (!_initialised && !string.IsNullOrEmpty (specification.param)) {
				string[] split = specification.param.Split (',');
				int sharknadosRequired;
				if (int.TryParse (split [0], out sharknadosRequired)) {
					if (sharknadosRequired > 0) {
						_sharknadosRequired = sharknadosRequired;
					}
				}
				float factor;
				if (split.Length > 1 && float.TryParse (split [1], NumberStyles.Float, CultureInfo.InvariantCulture, out factor)) {
					if (factor > 0f) {
						// Truncated level scaling: level 5, minimum 2 and factor 0.5 add (int)1.5
						// = 1 attack.
						_sharknadosRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * factor);
					}
				}
				_initialised = true;
			}
			_inOneRun = specification.inOneRun;
			// Gold rush starts and jumps share QuestFailed. Either one clears only the flag, never
			// the count.
			GoldRushManager.GoldRushStarted.Add(QuestFailed);
			ObjectManager.SharkAttackStarted.Add (SharkAttackStarted);
			ObjectManager.SharkAttackEnded.Add (SharkAttackEnded);
			PlayerMovementComponent.JumpStarted.Add(QuestFailed);
			if(_inOneRun)
			{
				GameMaster.GameStarted.Add(GameStarted);
				GameMaster.GameEnded.Add(GameEnded);
			}
			base.Init (specification);
		} 

		private void GameStarted()
		{
			_sharknadosMade = 0;
		}
		
		private void GameEnded() {
			_record = Mathf.Max(_sharknadosMade, _record); 
		}

		private void QuestFailed()
		{
			_succeded = false;
		}

		private void SharkAttackEnded ()
		{
			// An attack with a jump inside it ends with the flag false and is not counted. A jump
			// before the attack does not matter, because SharkAttackStarted sets the flag again.
			if (_succeded) {
				_sharknadosMade++;
				if (_sharknadosMade >= _sharknadosRequired) {
					// The record follows the count on completion, so one-run progress reaches the
					// goal at once.
					_record = _sharknadosMade;
					Completed ();
					NotificationLabel.Instance.ShowNotification (ToString (), LocalizationManager.GetLocalizedText ("Completed"));
				} else {
					NotificationLabel.Instance.ShowNotification (ToString (), "{0}/{1}", _sharknadosMade, _sharknadosRequired);
				}
			}
		}

		private void SharkAttackStarted ()
		{
			_succeded = true;
		}

		/// <summary>
		/// Mirrors Init, including the one-run condition, so every subscription is undone.
		/// </summary>
		public override void RemoveHandlers ()
		{
			GoldRushManager.GoldRushStarted.Remove(QuestFailed);
			ObjectManager.SharkAttackStarted.Remove (SharkAttackStarted);
			ObjectManager.SharkAttackEnded.Remove (SharkAttackEnded);
			PlayerMovementComponent.JumpStarted.Remove(QuestFailed);
			if(_inOneRun)
			{
				GameMaster.GameStarted.Remove(GameStarted);
				GameMaster.GameEnded.Remove(GameEnded);
			}
			base.RemoveHandlers ();
		}

		public override int GoalProgress
		{
			get
			{
				return _sharknadosRequired;
			}
		}
		
		public override int CurrentProgress
		{
			get
			{
				return _inOneRun ? _record : _sharknadosMade;
			}
		}

				
		public override string ToString ()
		{
			return LocalizationManager.GetLocalizedText(Specification.descriptionCode);
		}
	}
}
