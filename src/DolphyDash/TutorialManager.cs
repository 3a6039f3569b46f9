/*
 * Tracks the tutorial sequences the player has finished, kept in storage. TutorialEvent carries the
 * named steps the screens report or react to ("EndGameWindowOpened", "PauseDisable", ...). A
 * sequence finishes when the player has done what it teaches: TAP_RIGHT_TO_DASH with the first
 * dash. SequenceFinished is raised once, with the sequence's name. While TAP_RIGHT_TO_DASH is
 * unfinished, a run starts with the pause button and the acceleration off ("PauseDisable",
 * "DisableAcceleration"); both come back when the sequence finishes or the run ends.
 */
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class TutorialManager : Manager<TutorialManager>
	{
		public const string TAP_RIGHT_TO_DASH = "TAP_RIGHT_TO_DASH";

		private const string STORAGE_KEY = "tbs.tutorial.finished.";

		public static BetterEvent<string> TutorialEvent = new BetterEvent<string>(10);
		public static BetterEvent<string> SequenceFinished = new BetterEvent<string>(10);

		protected override void Initialize()
		{
			base.Initialize();
			DashManager.DashStarted.Add(DashStarted);
			GameMaster.GameStarted.Add(GameStarted);
			GameMaster.GameEnded.Add(EnableRun);
		}

		public bool IsSequenceFinished(string sequenceName)
		{
			return PersistentStorage.GetBool(STORAGE_KEY + sequenceName);
		}

		private void GameStarted()
		{
			if (IsSequenceFinished(TAP_RIGHT_TO_DASH))
				return;

			TutorialEvent.Invoke("PauseDisable");
			TutorialEvent.Invoke("DisableAcceleration");
		}

		private void EnableRun()
		{
			TutorialEvent.Invoke("PauseEnable");
			TutorialEvent.Invoke("EnableAcceleration");
		}

		private void DashStarted()
		{
			if (IsSequenceFinished(TAP_RIGHT_TO_DASH))
				return;

			FinishSequence(TAP_RIGHT_TO_DASH);
			EnableRun();
		}

		private void FinishSequence(string sequenceName)
		{
			PersistentStorage.SetBool(STORAGE_KEY + sequenceName, true);
			PersistentStorage.Save();
			SequenceFinished.Invoke(sequenceName);
		}
	}
}
