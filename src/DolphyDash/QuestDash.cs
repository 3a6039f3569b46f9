/*
 * Counts dashes through objects of one target type toward a required total. Init parses the
 * comma-separated parameter once into a goal, a level-scaled increase and a target, then
 * subscribes ObjectDashed to player dash events. When the quest is limited to one run it also
 * subscribes GameStarted and GameEnded, so the count restarts every game and the best game is kept
 * in _record, which CurrentProgress reports. Otherwise the serialized count keeps growing across
 * games. RemoveHandlers tests the same _inOneRun value Init set, so it unsubscribes exactly what
 * was added.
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
	public class QuestDash : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _dashesRequired;
		[SerializeField]
		private int _dashesMade;
		[SerializeField]
		private int _record;
		[SerializeField]
		private ObjectID _targetID;
		[SerializeField]
		private bool _isTargetArmored;
		[SerializeField]
		private bool _inOneRun;

		public override void Init(QuestSpecification specification)
		{
            // Parsing runs only on the first Init. Later Inits, such as after the quest is
            // restored from its serialized fields, keep the stored goal and target and only
            // subscribe again.
            if (!_initialised && !string.IsNullOrEmpty(specification.param)) {
                string[] split = specification.param.Split(',');
                int dashesRequired;
                if (int.TryParse(split[0], out dashesRequired)) {
					if (dashesRequired > 0) {
						_dashesRequired = dashesRequired;
					}
                }
				float factor;
				if (split.Length > 1 && float.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out factor)) {
					if(factor > 0f) {
						// Adds (player level − minimumLevel) × factor, truncated to an int: level
						// 7, minimum 3 and factor 0.5 add 2 dashes. A level below the minimum
						// gives a negative term that lowers the goal.
						_dashesRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * factor);
					}
				}
				if(split.Length > 2) {
					string targetIDAsString = split[2];
					_isTargetArmored = false;
					// "Armored" is 7 characters, so "NameArmored" becomes target "Name" with the
					// armored flag set. Enum.Parse throws when the remaining name is not an
					// ObjectID member.
					if(targetIDAsString.EndsWith("Armored")) {
						_isTargetArmored = true;
						targetIDAsString = targetIDAsString.Substring(0, targetIDAsString.Length - 7);
					}
					_targetID = (ObjectID)Enum.Parse(typeof(ObjectID), targetIDAsString);
				}
				_initialised = true;
            }
			_inOneRun = specification.inOneRun;
			if(_inOneRun)
			{
				GameMaster.GameStarted.Add(GameStarted);
				GameMaster.GameEnded.Add(GameEnded);
			}
			PlayerCollisionComponent.ObjectDashed.Add(ObjectDashed);
			base.Init(specification);
		}

		public override void RemoveHandlers()
		{
			if(_inOneRun)
			{
				GameMaster.GameStarted.Remove(GameStarted);
				GameMaster.GameEnded.Remove(GameEnded);
			}
			PlayerCollisionComponent.ObjectDashed.Remove (ObjectDashed);
			base.RemoveHandlers();
		}

		private void GameStarted()
		{
			_dashesMade = 0;
		}

		private void GameEnded() {
			_record = Mathf.Max(_dashesMade, _record); 
		}

		private void ObjectDashed (SceneObject aSceneObject)
		{
			if(aSceneObject.objectID == _targetID)
			{
				// For an armored target, only objects whose isDashable differs from the default
				// Dashable value count. Otherwise any object of the target type counts.
				if (!_isTargetArmored || aSceneObject.isDashable != default(Dashable))
				{
					_dashesMade++;
					if (_dashesMade >= _dashesRequired)
					{
						// Setting the record here lets CurrentProgress reach the goal in one-run
						// mode at once, without waiting for GameEnded.
						_record = _dashesMade;
						Completed();
						NotificationLabel.Instance.ShowNotification(ToString(),LocalizationManager.GetLocalizedText("Completed"));
					}
					else
					{
						NotificationLabel.Instance.ShowNotification(ToString(),"{0}/{1}",_dashesMade,_dashesRequired);
					}						
				}
			}
		}
		
		public override int GoalProgress
		{
			get
			{
				return _dashesRequired;
			}
		}
		
		public override int CurrentProgress
		{
			get
			{
				return _inOneRun ? _record : _dashesMade;
			}
		}

		public override string ToString ()
		{
			string description = LocalizationManager.GetLocalizedText(Specification.descriptionCode);
			string targetName = LocalizationManager.GetLocalizedText(_targetID.ToString());
			// The localized target name fills {0} of the description, and one-run quests get the
			// localized suffix appended.
			string message = string.Format(description,targetName);
			if(_inOneRun) {
				message = message + LocalizationManager.GetLocalizedText("inOneRun");
			}
			return message;
		}
	}
}
