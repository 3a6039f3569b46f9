/*
 * Keeps the player's active and completed quests in a persisted data object, draws new quests by
 * weighted random choice and derives the player's level from the completed count. AddRandomQuest
 * stamps the draw time that NextRandomQuestTime and TimeForNewQuest measure against, and adds
 * nothing once maxQuestNumber quests are active. Complete, SkipQuest and VideoCallBack all take a
 * quest out through RemoveQuest. The first two then record it through MarkAsCompleted, which
 * raises LevelUp when the level changes, and VideoCallBack replaces it with a new random quest.
 * Static events report each addition, removal and completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections.ObjectModel;
using Zalvevex.DolphyDash;


namespace Zalvevex.Common
{
	public class QuestManager : Manager<QuestManager>
	{
		public int maxQuestNumber = 3;
		[SerializeField]
		protected int questsTimeSpan = 1440; // minutes
		[SerializeField]
		protected int questTimeSpanShort = 1; // minutes, use for STARTER QUESTS
		[SerializeField]
		protected int shortSpanQuestCount = 10;

		protected QuestsPersistentData _questsData;
		private QuestsConfig _questsConfig;

		public int QuestsTimeSpan
		{
			get
			{
				// Counts completed plus active quests. Below shortSpanQuestCount (10 by default)
				// the short span applies: 4 done and 2 active gives 1 minute, while 10 or more
				// gives 1440.
				return GetCompletedQuestsCount() + _questsData.Active.Count >= shortSpanQuestCount ? questsTimeSpan : questTimeSpanShort;
			}
		}

		private const int ONE_RUN_QUEST_WEIGHT = 3;
		public const int QUESTS_COUNT_BASE = 2;
		public const int QUESTS_COUNT_GROW = 5;

		/// <summary>
		/// The empty delegates let these events be invoked without a null check.
		/// </summary>
		public static event Action<QuestImplementation> QuestAdded = delegate { };
		public static event Action<QuestImplementation> QuestRemoved = delegate { };
		public static event Action<QuestImplementation> QuestCompleted = delegate { };
		public static BetterEvent<int> LevelUp = new BetterEvent<int>(10);

		public static BetterEvent<bool> QuestSwapped = new BetterEvent<bool>(10);

		public QuestsConfig QuestsConfig
		{
			get
			{
				// Loaded from GameConfigManager on first access and kept after that.
				if (_questsConfig == null)
				{
					_questsConfig = Manager<GameConfigManager>.Instance.QuestsConfig;
				}
				return _questsConfig;
			}
		}

		public ReadOnlyCollection<QuestImplementation> ActiveQuests
		{
			get
			{
				return _questsData.Active.AsReadOnly();
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			_questsData = QuestsPersistentData.Create();
			Opencoding.CommandHandlerSystem.CommandHandlers.RegisterCommandHandlers(typeof(QuestManager));
		}

		/// <summary>
		/// Adds random quest (honoring conditions) to active/possible quests. Should be called
		/// when retreiving new quest on the button click or when completing/rejecting previous quest.
		/// </summary>
		public QuestImplementation AddRandomQuest(string ignoredQuest = "")
		{
			// The timestamp is written before the cap check, so a call with a full list still
			// restarts the waiting time.
			_questsData.LastRandomQuestTime = UnbiasedTime.Instance.Now().Ticks;

			if (_questsData.Active.Count >= maxQuestNumber)
			{
				return null;
			}

			QuestImplementation newQuest = GetImplementationQuest(RandomQuest(ignoredQuest));

			// Quests that fail IsPossible are redrawn, and the rejected implementation's handlers
			// are removed before it is dropped. A null draw ends the loop and nothing is added.
			while (newQuest != null && !newQuest.IsPossible())
			{
				newQuest.RemoveHandlers();
				newQuest = GetImplementationQuest(RandomQuest(ignoredQuest));
			}

			if (newQuest == null)
				return null;

			AddQuest(newQuest);

			return newQuest;
		}

		public DateTime NextRandomQuestTime()
		{
			long time = _questsData.LastRandomQuestTime;
			// Zero means no quest has been drawn yet, so the earliest possible time is returned,
			// and TimeForNewQuest reports true for the same case.
			if (time == 0)
			{
				return DateTime.MinValue;
			}

			TimeSpan span = new TimeSpan(0, QuestsTimeSpan, 0);

			return new DateTime(time) + span;
		}

		public float NextQuestTimeProgress()
		{
			// Divides the remaining minutes by the span: 360 minutes left of 1440 gives 0.25. The
			// value is 1 right after a draw and turns negative once the time has passed.
			return Convert.ToSingle((NextRandomQuestTime() - UnbiasedTime.Instance.Now()).TotalMinutes / Manager<QuestManager>.Instance.QuestsTimeSpan);
		}

		public bool IsMaxQuestNumber()
		{
			return _questsData.Active.Count >= maxQuestNumber;
		}

		public bool TimeForNewQuest()
		{
			if (_questsData != null)
			{
				long time = _questsData.LastRandomQuestTime;
				if (time == 0)
				{
					return true;
				}

				DateTime now = UnbiasedTime.Instance.Now();
				DateTime newDate = NextRandomQuestTime();
				if (newDate < now)
				{
					return true;
				}
				return false;
			}

			return false;
		}

		/// <summary>
		/// Main Level property of player, counting quests cleared and total.
		/// </summary>
		public LevelData Level
		{
			get
			{
				// Walks up from level 1, subtracting each level's requirement of 2 plus level/5,
				// so levels 1 to 4 need 2 quests and 5 to 9 need 3. With 9 completed the count
				// goes 9→7→5→3→1 and reaches level 5, whose 3 needed exceeds the 1 left, giving
				// LevelData(5, 1, 3).
				int lvl = 1;
				int questsDone = GetCompletedQuestsCount();
				while (questsDone >= QUESTS_COUNT_BASE + (lvl / QUESTS_COUNT_GROW))
				{
					questsDone -= QUESTS_COUNT_BASE + (lvl / QUESTS_COUNT_GROW);
					++lvl;

					// Reaching the configured maximum level returns that level with zero progress
					// and zero needed.
					if (lvl >= Manager<GameConfigManager>.Instance.LevelConfig.MaxLevel) return new LevelData(lvl, 0, 0);
				}

				return new LevelData(lvl, questsDone, GetQuestsNeededForLevel(lvl));
			}
		}

		public bool IsMaxLevel
		{
			get
			{
				return Level.Level >= Manager<GameConfigManager>.Instance.LevelConfig.MaxLevel;
			}
		}

		/// <summary>
		/// Uses the same formula as the Level loop, so the two must change together.
		/// </summary>
		public static int GetQuestsNeededForLevel(int level)
		{
			return QuestManager.QUESTS_COUNT_BASE + (level / QuestManager.QUESTS_COUNT_GROW);
		}

		public int GetCompletedQuestsCount()
		{
			return _questsData != null ? _questsData.Completed.Count : 0;
		}

		protected QuestImplementation GetImplementationQuest(QuestSpecification quest)
		{
			if (quest != null)
			{
				QuestImplementation returnImplementation = quest.InitImplementation();
				returnImplementation.IsNew = true;
				return returnImplementation;
			}
			else
			{
				return null;
			}
		}

		protected void AddQuest(QuestImplementation implementation)
		{
			_questsData.Active.Add(implementation);
			QuestAdded(implementation);
		}

		protected void RemoveQuest(QuestImplementation implementation)
		{
			if (implementation != null)
			{
				// Handlers are detached before removal so the quest stops tracking progress.
				implementation.RemoveHandlers();
				if (_questsData != null)
				{
					_questsData.Active.Remove(implementation);
				}
				QuestRemoved(implementation);
			}
		}

		public void SkipQuest(QuestImplementation implementation)
		{
			if (implementation != null)
			{
				// Skipped quests are recorded as completed, so they count toward the level the
				// same as finished ones.
				RemoveQuest(implementation);
				MarkAsCompleted(implementation, true);
			}
		}

		protected void MarkAsCompleted(QuestImplementation implementation, bool showAlerts = true)
		{
			// The level is read before and after the code is added. Every level needs at least 2
			// quests, so one completion can raise it by at most one.
			int prevLevel = Level.Level;
			_questsData.Completed.Add(implementation.Specification.questCode);
			QuestCompleted(implementation);
			LevelData level = Level;

			if (level.Level != prevLevel)
			{
				Manager<AnalyticsManager>.Instance.LevelUp(prevLevel, level.Level, null);
				LevelUp.Invoke(level.Level);
			}
		}

		public virtual void Complete(QuestImplementation implementation)
		{
			RemoveQuest(implementation);
			MarkAsCompleted(implementation, true);
		}

		public List<QuestSpecification> GetAllCompletedQuests()
		{
			List<QuestSpecification> completedQuests = new List<QuestSpecification>();
			foreach (string quest in _questsData.Completed)
			{
				QuestSpecification questSpec = QuestsConfig.GetQuestByCode(quest);
				if (questSpec != null)
				{
					completedQuests.Add(questSpec);
				}
			}
			return completedQuests;
		}

		public bool IsCompleted(QuestSpecification quest)
		{
			// Matches the quest code against the stored completed codes.
			return _questsData.Completed != null && _questsData.Completed.Any(completed => quest.questCode.Equals(completed));
		}

		public bool IsQuestActivable(QuestSpecification quest)
		{
			if (quest.isOneTime)
			{
				if (IsCompleted(quest))
				{
					return false;
				}
			}
			// A quest already active under an equal specification is also excluded, so the same
			// quest cannot be held twice.
			if (_questsData != null && _questsData.Active != null && _questsData.Active.Exists(activeQuest => activeQuest.Specification.Equals(quest)))
			{
				return false;
			}
			return true;
		}

		public QuestImplementation questToSwap;
		public void SwapQuest(QuestImplementation qi)
		{
			Debug.Log("====>QuestManager.SwapQuest");
			// Stored so that VideoCallBack, which receives only an ad id, knows which quest to
			// replace.
			questToSwap = qi;
			// The branch follows the stored GAMETYPE preference. ONLINE shows a toast and swaps
			// nothing, AD requests a video and then runs the swap at once, TEST swaps directly,
			// and any other value does nothing.
			if (PlayerPrefs.GetString("GAMETYPE") == "ONLINE")
			{
				AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
				jc.CallStatic("toast", "暂未开启视频");
			}
			if (PlayerPrefs.GetString("GAMETYPE") == "AD")
			{
				AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
				jc.CallStatic("showKds", "video", 4);
				VideoCallBack("");
			}
			if (PlayerPrefs.GetString("GAMETYPE") == "TEST")
			{
				VideoCallBack("");
			}
		}

		public QuestSpecification RandomQuest(string ignoredQuest)
		{
			// Candidates must be activable, unlocked at the current level and not the excluded
			// code, which keeps a swap from drawing the quest it replaces.
			List<QuestSpecification> questList = QuestsConfig.Quests.Where(quest => IsQuestActivable(quest) && quest.minimumLevel <= Level.Level && !quest.questCode.Equals(ignoredQuest)).ToList();


			// Each quest weighs its priority plus one, so priority 0 still gets a chance. For
			// example, priorities 0 and 2 give weights 1 and 3 for a sum of 4: a draw of 0 picks
			// the first quest, and 1 to 3 picks the second.
			int randomSum = 0;
			for (int i = 0; i < questList.Count; i++)
			{
				QuestSpecification quest = questList[i];
				randomSum += quest.priority + 1;
			}

			int randOffset = UnityEngine.Random.Range(0, randomSum);

			for (int i = 0; i < questList.Count; i++)
			{
				QuestSpecification quest = questList[i];

				randOffset -= quest.priority + 1;
				if (randOffset < 0)
				{
					return quest;
				}
			}

			// Reached when there are no candidates.
			return null;
		}

		/// <summary>
		/// A debug command, call it like "forceQuestCompletition[0]" into the console
		/// </summary>
		/// <param name="questIndex"></param>
		[Opencoding.CommandHandlerSystem.CommandHandler]
		public static void ForceQuestCompletition(int questIndex)
		{
			// The index refers to the current order of the active list.
			Manager<QuestManager>.Instance.Complete(Manager<QuestManager>.Instance._questsData.Active[questIndex]);
		}


		public void VideoCallBack(string AdId)
		{
			Debug.Log("====>AdId:" + AdId);
			// A failed ad id shows a toast and leaves the quest in place.
			if (AdId.Contains("adfail"))
			{
				AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
				jc.CallStatic("toast", "暂未开启广告");
				return;
			}


			// Listeners are notified first. Then the old quest is removed and a new one is drawn
			// with the old code excluded.
			QuestSwapped.Invoke(true);

			RemoveQuest(questToSwap);
			AddRandomQuest(questToSwap.Specification.questCode);
		}
	}
}
