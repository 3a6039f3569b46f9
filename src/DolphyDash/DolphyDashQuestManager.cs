/*
 * Game-specific quest manager that hands out random quests over time and tracks the quests
 * finished in a run. The first UpdateQuests waits for the dash tutorial, and that method then
 * reschedules itself on a timer. Completion only queues a quest; AwardGiven later removes it and
 * pays out, and ClearGivenAwards totals the coins for the run. Extra quests also come from
 * rewarded videos and debug commands.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvevex.Common;
using Opencoding.CommandHandlerSystem;

namespace Zalvevex.DolphyDash
{
	//the DolphyDash implementation
	public class DolphyDashQuestManager : QuestManager
	{
        public int CoinsFromQuestsInLastRun { get; private set; }

        public List<QuestImplementation> QuestsCompletedInRun;

		private bool _initQuestsOnStateChange;

		const string TAP_RIGHT_TO_DASH = "TAP_RIGHT_TO_DASH";

		/// <summary>
		/// Casts the shared QuestManager singleton, giving null if that singleton is another
		/// QuestManager type.
		/// </summary>
		public static new DolphyDashQuestManager Instance {
			get {
				return Manager<QuestManager>.Instance as DolphyDashQuestManager;
			}
		}
		
		protected override void Initialize ()
        {
			base.Initialize();
            QuestsCompletedInRun = new List<QuestImplementation>();

			// Quests already at their goal when loaded are queued as completed in this run, as
			// Complete would have done.
			foreach (var quest in ActiveQuests) {
				if (quest.CurrentProgress >= quest.GoalProgress) {
					QuestsCompletedInRun.Add(quest);
				}
			}

			GameMaster.GameStateChanged.Add(GameStateChanged);
           
			CommandHandlers.RegisterCommandHandlers(typeof(DolphyDashQuestManager));

			// While the tutorial is unfinished, the finish handler only sets a flag, and the next
			// game state change runs UpdateQuests.
			if(TutorialManager.Instance.IsSequenceFinished(TAP_RIGHT_TO_DASH))
			{
				UpdateQuests();
			}
			else
			{
				TutorialManager.SequenceFinished.Add(OnTutorialSequenceFinished);
			}
		}

		private void Load()
		{
		}

		private void GameStateChanged(eGameState state)
		{
			if (state == eGameState.eGameState_Gameplay)
            {
                CoinsFromQuestsInLastRun = 0;
			}

			if(_initQuestsOnStateChange)
			{
				UpdateQuests();
				_initQuestsOnStateChange = false;
			}
		}

		private void OnTutorialSequenceFinished(string sequenceName)
		{
			if(sequenceName == TAP_RIGHT_TO_DASH)
			{
				_initQuestsOnStateChange = true;
				TutorialManager.SequenceFinished.Remove(OnTutorialSequenceFinished);
			}
		}

		private void UpdateQuests() {
			// A stored time of zero means no random quest was ever handed out, so maxQuestNumber
			// quests are created at once.
			if( _questsData.LastRandomQuestTime == 0 ) {
				for (int i = 0; i < maxQuestNumber; i++)
				{
					AddRandomQuest( String.Empty);
				}
			} else if ( TimeForNewQuest() ) {
				var lastRandomQuestTime = new DateTime(_questsData.LastRandomQuestTime);
				var timeSpan = new TimeSpan(0, QuestsTimeSpan, 0);
				var now = UnbiasedTime.Instance.Now();

				// Adds one quest per whole span elapsed. With a 60-minute span and 150 minutes
				// since the last quest, quests are added at the 60 and 120 minute marks, and then
				// the loop stops.
				while ( lastRandomQuestTime + timeSpan < now ) {
					AddRandomQuest(String.Empty);
					lastRandomQuestTime += timeSpan;
					timeSpan = new TimeSpan(0, QuestsTimeSpan, 0);
				}
			}

			if( !IsMaxQuestNumber() ) {
				Manager<NotificationManager>.Instance.RegisterNotification( NextRandomQuestTime(), "Quests" );
			}

			var date = new DateTime(_questsData.LastRandomQuestTime);
			// Reschedules this method for the end of the span after the stored time, so the check
			// repeats on its own.
			Timer.InvokeDelayed((float)(date.AddMinutes(QuestsTimeSpan) - UnbiasedTime.Instance.Now()).TotalSeconds, UpdateQuests );
		}

		public void DisableQuests()
		{
		}

		public void EnableQuests()
		{
		}

		public void GetNextQuestForVideo() {
			Debug.Log ("====>DolphyDashQuestManager.GetNextQuestForVideo");

			// The GAMETYPE preference picks the path. ONLINE shows a toast; AD asks the Java class
			// for a video that calls VideoCallBack on this object by name; TEST calls
			// VideoCallBack directly; any other value does nothing.
			if (PlayerPrefs.GetString("GAMETYPE") == "ONLINE")
			{
				AndroidJavaClass jc = new AndroidJavaClass("edu.Ka"); 
				jc.CallStatic("toast","暂未开启广告"); 
			}

			if (PlayerPrefs.GetString("GAMETYPE") == "AD")
			{
				AndroidJavaClass jc = new AndroidJavaClass("edu.Ka"); 
				jc.CallStatic("showKds","video",5,this.name + ",VideoCallBack,adID"); 
			}

			if (PlayerPrefs.GetString("GAMETYPE") == "TEST")
			{
				VideoCallBack("");
			}
		}

		/// <summary>
		/// Reached through QuestImplementation.Completed, this only queues the quest, leaving
		/// removal and payment to AwardGiven.
		/// </summary>
		public override void Complete (QuestImplementation implementation)
        {
            QuestsCompletedInRun.Add(implementation);
        }

        public void AwardGiven(QuestImplementation implementation)
        {
            RemoveQuest(implementation);
            MarkAsCompleted(implementation, false);
            (implementation as QuestWithAwardImplementation).GiveAward();
            UpdateQuests();
        }

        public void ClearGivenAwards()
        {
            // Award amounts are totalled before the list is cleared, so the figure lasts until the
            // next gameplay state resets it.
            CoinsFromQuestsInLastRun = QuestsCompletedInRun.Select(x => (x as QuestWithAwardImplementation).GetAwardAmount()).Sum();
            QuestsCompletedInRun.Clear();
        }

        [CommandHandler]
        public static void SetLevel(int aNewLevel)
        {
            // Pads with fake entries or trims from the front to match the level. Each level below
            // the target adds 2 plus level/5, so SetLevel(6) gives 2+2+2+2+3 = 11.
            int targetQuestCount = 0;

            for (int level = 1; level < aNewLevel; level++)
            {
                targetQuestCount += 2 + level / 5;
            }

            while (Instance._questsData.Completed.Count < targetQuestCount)
            {
                Instance._questsData.Completed.Add("fake");
            }

            while (Instance._questsData.Completed.Count > targetQuestCount)
            {
                Instance._questsData.Completed.RemoveAt(0);
            }
        }

        [CommandHandler]
        public static void AddRandomQuestCmd()
        {
            Instance.AddRandomQuest(String.Empty);
        }

        [CommandHandler]
        public static void ClearQuests()
        {
            // Handlers are removed first so that cleared quests no longer react to game events.
            foreach (var implementation in Instance._questsData.Active)
            {
                implementation.RemoveHandlers();
            }

            Instance._questsData.Active.Clear();
        }

        [CommandHandler]
        public static void CompleteQuest(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Instance.Complete(Instance._questsData.Active[i]);
            }
        }

		private void OnQuestVideoFinished(bool isSuccess)
		{
			if (isSuccess)
			{
				Manager<AnalyticsManager>.Instance.AdComplete(true, Manager<AdController>.Instance.CurrentProvider.ToString(), "NewQuest", null);
				AddRandomQuest(String.Empty);
			}
			else
			{
				Manager<AnalyticsManager>.Instance.AdFailed(true, Manager<AdController>.Instance.CurrentProvider.ToString(), "NewQuest", null);
			}
		}

		public void VideoCallBack(string adId)
		{
			// An id containing adfail shows a toast and adds no quest. TEST mode passes an empty
			// id, so it always adds one.
			if (adId.Contains("adfail"))
			{
				AndroidJavaClass jc = new AndroidJavaClass("edu.Ka");
				jc.CallStatic("toast","暂未开启广告");
				return;
			}

			AddRandomQuest(String.Empty);
		}
	}
}
