/*
 * Assigns the player to A/B group A or B at random once, saves and logs it; later reads return the
 * saved group.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.Common
{
	/// <summary>
	/// Should be attached to a persistent object in a scene.
	/// </summary>
	public class SegmentManager : Manager<SegmentManager>
	{
		const string saveKey = "tbs.abtesting.segment";
		bool _initialized;

		protected override void Initialize ()
		{
			PickGroup ();
		}

		public bool IsGroupA {
			get {
				// Picks a group first if Initialize has not run.
				PickGroup ();
				return PersistentStorage.GetBool (saveKey);	
			}
			protected set {
				PersistentStorage.SetBool (saveKey, value);
				Manager<AnalyticsManager>.Instance.LogEvent ("Segment", "segment", value?"A":"B");
			}
		}

		protected void PickGroup ()
		{
			if(_initialized)
				return;

			if (!PersistentStorage.HasKey (saveKey)) {
				// Only without a saved value, so an existing group is kept.
				IsGroupA = Random.value > 0.5f;
			}

			_initialized = true;
		}
	}
}
