/*
 * Tracks the tutorial sequences the player has finished, kept in storage. TutorialEvent carries the
 * named steps the screens report or react to ("EndGameWindowOpened", "PauseDisable", ...). A
 * sequence finishes when the player has done what it teaches: TAP_RIGHT_TO_DASH with the first
 * dash. SequenceFinished is raised once, with the sequence's name.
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
		}

		public bool IsSequenceFinished(string sequenceName)
		{
			return PersistentStorage.GetBool(STORAGE_KEY + sequenceName);
		}

		private void DashStarted()
		{
			FinishSequence(TAP_RIGHT_TO_DASH);
		}

		private void FinishSequence(string sequenceName)
		{
			if (IsSequenceFinished(sequenceName))
				return;

			PersistentStorage.SetBool(STORAGE_KEY + sequenceName, true);
			PersistentStorage.Save();
			SequenceFinished.Invoke(sequenceName);
		}
	}
}
