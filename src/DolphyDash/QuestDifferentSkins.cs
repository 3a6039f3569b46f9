/*
 * Completes once the player has started games wearing a required number of distinct skins. Init
 * parses the goal once and allocates one flag per skin, indexed by the skin enum's integer value.
 * Each GameStarted marks the equipped skin and recounts all flags. The flags are serialized, so
 * progress spans sessions, and CurrentProgress recounts them the same way.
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
	public class QuestDifferentSkins : QuestWithAwardImplementation
	{
		[SerializeField]
		private int _skinsRequired;
		[SerializeField]
		private bool[] _skinsPlayed;
		
		public override void Init(QuestSpecification specification)
		{
            if (!_initialised && !string.IsNullOrEmpty(specification.param)) {
                string[] split = specification.param.Split(',');
                int skinsRequired;
                if (int.TryParse(split[0], out skinsRequired)) {
					if (skinsRequired > 0) {
						_skinsRequired = skinsRequired;
					}
                }
				float factor;
				if (split.Length > 1 && float.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out factor)) {
					if(factor > 0f) {
						// Truncated level scaling: level 9, minimum 5 and factor 0.3 add (int)1.2
						// = 1 skin to the goal.
						_skinsRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * factor);
					}
				}
				// Sized from SkinManager.SkinsCount. GameStarted and CurrentProgress index it by
				// the (int) skin name, so each skin value must be below that count.
				_skinsPlayed = new bool[SkinManager.SkinsCount];
				_initialised = true;
            }
			// A quest saved before skins were added holds a shorter list.
			if (_skinsPlayed.Length < SkinManager.SkinsCount)
				Array.Resize(ref _skinsPlayed, SkinManager.SkinsCount);
			GameMaster.GameStarted.Add(GameStarted);
			base.Init(specification);
		}

		public override bool IsPossible ()
		{
			// The goal cannot be met unless at least that many skins are owned: a goal of 3 with 2
			// skins bought reports not possible.
			return Manager<SkinManager>.Instance.SkinsBoughtCount >= _skinsRequired;
		}

		public override void RemoveHandlers()
		{
			GameMaster.GameStarted.Remove(GameStarted);
			base.RemoveHandlers();
		}

		private void GameStarted()
		{
			// Only the first game in a given skin changes anything. Later games in an already
			// marked skin show no notification and never trigger completion again.
			if(!_skinsPlayed[(int)Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Name])
			{
				_skinsPlayed[(int)Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Name] = true;
				// Counts every flag after marking: with skins 0 and 2 already played and skin 1
				// just equipped, the count is 3.
				int skinsPlayedCount = 0;
				for(int i=0; i < SkinManager.SkinsCount; i++)
				{
					if(_skinsPlayed[i])
					{
						skinsPlayedCount++;
					}
				}
				if(skinsPlayedCount >= _skinsRequired)
				{
					Completed();
					NotificationLabel.Instance.ShowNotification(ToString(),LocalizationManager.GetLocalizedText("Completed"));
				}
				else
				{
					NotificationLabel.Instance.ShowNotification(ToString(),"{0}/{1}",skinsPlayedCount,_skinsRequired);
				}
			}
		}

		public override int GoalProgress
		{
			get
			{
				return _skinsRequired;
			}
		}
		
		public override int CurrentProgress
		{
			get
			{
				int progress = 0;
				for(int i=0; i<SkinManager.SkinsCount; i++)
				{
					if(_skinsPlayed[i])
						progress++;
				}
				return progress;
			}
		}

		public override string ToString ()
		{
			return LocalizationManager.GetLocalizedText(Specification.descriptionCode);
		}
	}
}
