/*
 * Knows whether the game runs for the first time on this device. IsFirstBoot holds until the
 * first boot is recorded with SetBootDone, which is kept in storage; IsFirstRun holds for the
 * whole session in which the game first booted.
 */
namespace Zalvevex.Common
{
	public class FirstRunManager : Manager<FirstRunManager>
	{
		private const string BOOT_DONE_KEY = "tbs.firstrun.bootdone";

		private bool _isFirstRun;

		public bool IsFirstBoot
		{
			get { return !PersistentStorage.GetBool(BOOT_DONE_KEY); }
		}

		public bool IsFirstRun
		{
			get { return _isFirstRun; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			_isFirstRun = IsFirstBoot;
		}

		public void SetBootDone()
		{
			PersistentStorage.SetBool(BOOT_DONE_KEY, true);
			PersistentStorage.Save();
		}
	}
}
