using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Parameters which will be applied to the AdvertisingFlowController
	/// </summary>
	public class AdvertisingParameters : MonoBehaviour {

		public int ForSkipable = 3;
		public int ForNonSkipable = 7;
		public int MinGameProgress = 80;
		public float FirstRunBlockTimeSec = 600;
		public float NonIncentivizedAdIntervalSec = 60;
		/// <summary>
		/// Non-incentivized Ad will be shown only if the condition "NonIncentivizedAdIntervalSec or NonIncentivizedAdIntervalGames"
		/// </summary>
		public int NonIncentivizedAdIntervalGames = 3;
	}
}
