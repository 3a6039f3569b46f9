/*
 * Counts gold rushes started toward a required number. Init parses and level-scales the goal once
 * and subscribes to GoldRushManager. In one-run mode it also subscribes to game start and end, so
 * the count restarts each game and the best game is kept in _record, which CurrentProgress then
 * reports. Without one-run mode the serialized count accumulates across games.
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
	public class QuestGoldRush : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _goldRushRequired;
		[SerializeField]
		private int _goldRushMade;
		[SerializeField]
		private int _record;
		[SerializeField]
		private bool _inOneRun;
		
		public override void Init(QuestSpecification specification)
		{
            // Parsing happens only on the first Init, so a restored quest keeps its goal. Each
            // Init still subscribes again, and RemoveHandlers must undo that.
            if (!_initialised && !string.IsNullOrEmpty(specification.param)) {
                string[] split = specification.param.Split(',');
                int goldRushRequired;
                if (int.TryParse(split[0], out goldRushRequired)) {
					if (goldRushRequired > 0) {
						_goldRushRequired = goldRushRequired;
					}
                }
				float factor;
				if (split.Length > 1 && float.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out factor)) {
					if(factor > 0f) {
						// Level scaling truncates: level 10, minimum 4 and factor 0.25 add
						// (int)1.5 = 1 extra gold rush.
						_goldRushRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * factor);
					}
				}
				_initialised = true;
            }
			_inOneRun = specification.inOneRun;
			if(_inOneRun)
			{
				GameMaster.GameStarted.Add(GameStarted);
				GameMaster.GameEnded.Add(GameEnded);
			}
			GoldRushManager.GoldRushStarted.Add(GoldRushStarted);
			base.Init(specification);
		}

		public override void RemoveHandlers()
		{
			if(_inOneRun)
			{
				GameMaster.GameStarted.Remove(GameStarted);
				GameMaster.GameEnded.Remove(GameEnded);
			}
			GoldRushManager.GoldRushStarted.Remove(GoldRushStarted);
			base.RemoveHandlers();
		}

		private void GameStarted()
		{
			_goldRushMade = 0;
		}
		
		private void GameEnded()
		{
			// The record is only ever raised, so a weaker later game leaves it unchanged.
			_record = Mathf.Max(_goldRushMade, _record);
		}

		private void GoldRushStarted ()
		{				
			// Every gold rush counts, with no check on the run mode. In one-run mode GameStarted
			// has already cleared the count for this game.
			_goldRushMade++;
			if (_goldRushMade >= _goldRushRequired)
			{
				// Keeps the record in step with the count, so one-run progress shows the goal as
				// soon as it is met.
				_record = _goldRushMade;
				Completed();
				NotificationLabel.Instance.ShowNotification(ToString(),LocalizationManager.GetLocalizedText("Completed"));
			}
			else
			{
				NotificationLabel.Instance.ShowNotification(ToString(),"{0}/{1}",_goldRushMade,_goldRushRequired);
			}					
		}
		
		public override int GoalProgress
		{
			get
			{
				return _goldRushRequired;
			}
		}
		
		public override int CurrentProgress
		{
			get
			{
				return _inOneRun ? _record : _goldRushMade;
			}
		}

		public override string ToString ()
		{
			string message = LocalizationManager.GetLocalizedText(Specification.descriptionCode);
			if(_inOneRun) {
				message = message + LocalizationManager.GetLocalizedText("inOneRun");
			}
			return message;
		}
	}
}
