/*
 * Keeps the wheel-of-fortune spins in persistent storage. A free spin builds up every interval of
 * the wheel config, up to freeSpinStackSize waiting spins (the first start has one waiting);
 * ClaimFreeSpins adds the waiting ones to the spins. FreeSpinReady is raised when another free
 * spin is waiting, SpinCountChanged with the new count when the spins change.
 */
using System;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortuneManager : Manager<WheelOfFortuneManager>
	{
		private const string SPIN_COUNT_STORAGE_KEY = "tbs.delfinek.wheelSpins";
		private const string FREE_SPINS_START_STORAGE_KEY = "tbs.delfinek.wheelFreeSpinsStart";

		public static BetterEvent FreeSpinReady = new BetterEvent(10);
		public static BetterEvent<int> SpinCountChanged = new BetterEvent<int>(10);

		public int freeSpinStackSize = 3;

		// The waiting free spins seen by the last Update.
		private int _freeSpinsCount;

		public int SpinCount { get { return PersistentStorage.GetInt(SPIN_COUNT_STORAGE_KEY); } }

		/// <summary>
		/// When the next free spin is waiting.
		/// </summary>
		public DateTime NextFreeSpinTime
		{
			get { return FreeSpinsStart.AddTicks(FreeSpinInterval.Ticks * (GetFreeSpinsCount() + 1)); }
		}

		// Free spins build up from this moment on, one per interval.
		private DateTime FreeSpinsStart
		{
			get { return new DateTime(PersistentStorage.GetLong(FREE_SPINS_START_STORAGE_KEY)); }
			set { PersistentStorage.SetString(FREE_SPINS_START_STORAGE_KEY, value.Ticks.ToString()); }
		}

		private TimeSpan FreeSpinInterval
		{
			get { return TimeSpan.FromMinutes(Manager<GameConfigManager>.Instance.WheelOfFortuneConfig.freeSpinIntervalMinutes); }
		}

		protected override void Initialize()
		{
			base.Initialize();

			if (!PersistentStorage.HasKey(FREE_SPINS_START_STORAGE_KEY))
			{
				FreeSpinsStart = UnbiasedTime.Instance.Now() - FreeSpinInterval;
			}
			_freeSpinsCount = GetFreeSpinsCount();
		}

		private void Update()
		{
			int count = GetFreeSpinsCount();
			bool ready = count > _freeSpinsCount;
			_freeSpinsCount = count;

			if (ready)
			{
				FreeSpinReady.Invoke();
			}
		}

		/// <summary>
		/// The free spins waiting to be claimed, at most freeSpinStackSize.
		/// </summary>
		public int GetFreeSpinsCount()
		{
			long intervals = (UnbiasedTime.Instance.Now() - FreeSpinsStart).Ticks / FreeSpinInterval.Ticks;
			return (int)Math.Min(intervals, freeSpinStackSize);
		}

		public void ClaimFreeSpins()
		{
			int count = GetFreeSpinsCount();
			if (count == 0)
			{
				return;
			}

			// A full stack stopped building up, so the next free spin counts from now.
			FreeSpinsStart = count == freeSpinStackSize ? UnbiasedTime.Instance.Now() : FreeSpinsStart.AddTicks(FreeSpinInterval.Ticks * count);
			_freeSpinsCount = 0;
			AddSpin(count);
		}

		/// <summary>
		/// Adds spins; a negative count uses them up.
		/// </summary>
		public void AddSpin(int count)
		{
			PersistentStorage.SetInt(SPIN_COUNT_STORAGE_KEY, SpinCount + count);
			SpinCountChanged.Invoke(SpinCount);
		}
	}
}
