/*
 * Keeps the wheel panel's spin count and free-spin countdown up to date and claims free spins
 * whenever they become available while the panel is showing. Awake caches the child Counter and
 * subscribes to spin-count changes for the panel's whole lifetime, and OnDestroy drops both
 * subscriptions. Each open raises a tutorial event, re-registers for free-spin readiness and
 * claims any pending spins. Claiming and every refresh both go through UpdateSpinCount.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using static Zalvevex.Common.Timer;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortunePanel : Panel
	{
		[SerializeField]
		protected TextMeshProUGUI _spinsCount;

		private int SpinsCount => Manager<WheelOfFortuneManager>.Instance.SpinCount;
		private Counter _counter;

		private Task _timerTask;

		public override void OnOpen()
		{
			base.OnOpen();
			TutorialManager.TutorialEvent.Invoke("WheelOfFortuneOpened");

			// Removing before adding means repeated opens do not stack a second copy of the
			// handler.
			WheelOfFortuneManager.FreeSpinReady.Remove(OnFreeSpinReady);
			WheelOfFortuneManager.FreeSpinReady.Add(OnFreeSpinReady);
			ClaimSpins();
		}

		private void Awake()
		{
			// This must run before the first UpdateSpinCount call, which uses _counter. The true
			// argument also lets it find an inactive child.
			_counter = GetComponentInChildren<Counter>(true);
			WheelOfFortuneManager.SpinCountChanged.Add(UpdateSpinCount);
			UpdateSpinCount(Manager<WheelOfFortuneManager>.Instance.SpinCount);
		}

		private void OnDestroy()
		{
			WheelOfFortuneManager.SpinCountChanged.Remove(UpdateSpinCount);
			WheelOfFortuneManager.FreeSpinReady.Remove(OnFreeSpinReady);
		}

		private void OnEnable()
		{
			UpdateSpinCount(Manager<WheelOfFortuneManager>.Instance.SpinCount);
		}

		private void OnFreeSpinReady()
		{
			// When the panel is hidden, the spins are left unclaimed until the next OnOpen claims
			// them.
			if (gameObject.activeInHierarchy)
				ClaimSpins();
		}

		private void ClaimSpins()
		{
			Manager<WheelOfFortuneManager>.Instance.ClaimFreeSpins();
			UpdateSpinCount(Manager<WheelOfFortuneManager>.Instance.SpinCount);
		}

		private void UpdateSpinCount(int count)
		{
			_spinsCount.SetText(count.ToString());
			// The countdown is reset to the next free-spin time on every count change, whatever
			// the count is.
			_counter.Set(Manager<WheelOfFortuneManager>.Instance.NextFreeSpinTime, true);
		}
	}
}
