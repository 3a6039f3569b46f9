/*
 * Game config section for the wheel of fortune: its segments, clockwise from the top, each a
 * reward with a weight for the random pick, and the minutes between two free spins.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[System.Serializable, CreateAssetMenu]
	public class WheelOfFortuneConfig : ScriptableObject
	{
		[System.Serializable]
		public struct Segment
		{
			public Reward reward;
			public int weight;
		}

		public Segment[] segments = new Segment[0];
		public int freeSpinIntervalMinutes = 240;

		public Reward[] Rewards
		{
			get
			{
				var rewards = new Reward[segments.Length];
				for (int i = 0; i < segments.Length; i++)
				{
					rewards[i] = segments[i].reward;
				}
				return rewards;
			}
		}
	}
}
