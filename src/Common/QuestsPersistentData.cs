/*
 * The quest state kept in persistent storage: the active quests with their progress, the codes of
 * the completed quests and the time of the last random quest (DateTime ticks). Create loads it and
 * a storage load (the cloud copy) reads it again; it is written back when a quest is added, removed
 * or completed, when the last quest time is set and when a run ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zalvevex.DolphyDash;

namespace Zalvevex.Common
{
	public class QuestsPersistentData
	{
		private const string ACTIVE_STORAGE_KEY = "tbs.delfinek.questsActive";
		private const string COMPLETED_STORAGE_KEY = "tbs.delfinek.questsCompleted";
		private const string LAST_RANDOM_QUEST_TIME_STORAGE_KEY = "tbs.delfinek.questsLastRandomTime";

		// The data the quest manager works with; only it is saved by the events below.
		private static QuestsPersistentData _current;

		public List<QuestImplementation> Active = new List<QuestImplementation>();
		public List<string> Completed = new List<string>();
		private long _lastRandomQuestTime;

		public long LastRandomQuestTime
		{
			get { return _lastRandomQuestTime; }
			set
			{
				_lastRandomQuestTime = value;
				Save();
			}
		}

		[Serializable]
		private class StoredQuest
		{
			public string questCode;
			public string state;
		}

		[Serializable]
		private class StoredQuests
		{
			public List<StoredQuest> quests = new List<StoredQuest>();
		}

		[Serializable]
		private class StoredCodes
		{
			public List<string> codes = new List<string>();
		}

		static QuestsPersistentData()
		{
			QuestManager.QuestAdded += quest => _current.Save();
			QuestManager.QuestRemoved += quest => _current.Save();
			QuestManager.QuestCompleted += quest => _current.Save();
			GameMaster.GameEnded.Add(() => _current.Save());
			PersistentStorage.Loaded.Add(() => _current.Load());
		}

		public static QuestsPersistentData Create()
		{
			_current = new QuestsPersistentData();
			_current.Load();
			return _current;
		}

		// The active quests read before are let go (their handlers removed).
		private void Load()
		{
			Active.ForEach(quest => quest.RemoveHandlers());
			Active.Clear();
			_lastRandomQuestTime = PersistentStorage.GetLong(LAST_RANDOM_QUEST_TIME_STORAGE_KEY);
			Completed = JsonUtility.FromJson<StoredCodes>(PersistentStorage.GetString(COMPLETED_STORAGE_KEY, "{}")).codes;

			// Each active quest is rebuilt from its specification, given back its saved fields
			// (progress, goal, _initialised) and then initialised, which subscribes its handlers.
			var questsConfig = Manager<GameConfigManager>.Instance.QuestsConfig;
			var stored = JsonUtility.FromJson<StoredQuests>(PersistentStorage.GetString(ACTIVE_STORAGE_KEY, "{}"));
			foreach (var storedQuest in stored.quests)
			{
				var specification = questsConfig.GetQuestByCode(storedQuest.questCode);
				if (specification == null)
				{
					continue; // the quest is no longer in the config
				}
				var quest = (QuestImplementation)Activator.CreateInstance(Type.GetType(specification.className + ", Assembly-CSharp"));
				JsonUtility.FromJsonOverwrite(storedQuest.state, quest);
				quest.Init(specification);
				Active.Add(quest);
			}
		}

		private void Save()
		{
			var stored = new StoredQuests();
			foreach (var quest in Active)
			{
				stored.quests.Add(new StoredQuest { questCode = quest.Specification.questCode, state = JsonUtility.ToJson(quest) });
			}
			PersistentStorage.SetString(ACTIVE_STORAGE_KEY, JsonUtility.ToJson(stored));
			PersistentStorage.SetString(COMPLETED_STORAGE_KEY, JsonUtility.ToJson(new StoredCodes { codes = Completed }));
			PersistentStorage.SetString(LAST_RANDOM_QUEST_TIME_STORAGE_KEY, _lastRandomQuestTime.ToString());
		}
	}
}
