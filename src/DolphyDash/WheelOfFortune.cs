/*
 * The wheel of fortune. Start lays the config's rewards out on the wheel. Spin (the spin button)
 * uses up one spin, picks a segment at random by the config weights and turns the wheel a few
 * full turns clockwise onto it, raising SpinStarted; when it stops, SpinEnding and RewardGained
 * with the segment's reward, and SpinEnded once the reward has been shown. Every gained reward,
 * also the doubled one that WheelOfFortuneReward raises, is granted through RewardManager.
 */
using DG.Tweening;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortune : MonoBehaviour
	{
		public static BetterEvent SpinStarted = new BetterEvent(10);
		public static BetterEvent SpinEnding = new BetterEvent(10);
		public static BetterEvent SpinEnded = new BetterEvent(10);
		public static BetterEvent<Reward> RewardGained = new BetterEvent<Reward>(10);

		[SerializeField]
		private Transform _wheel;
		[SerializeField]
		private WheelOfFortuneRewards _rewards;
		[SerializeField]
		private int _fullTurns = 5;
		[SerializeField]
		private float _spinDuration = 5f;
		[SerializeField]
		private float _rewardShowDuration = 1.5f;

		private bool _isSpinning;
		private int _segment;

		static WheelOfFortune()
		{
			RewardGained.Add(reward => Manager<RewardManager>.Instance.AddReward(reward, RewardOrigin.WheelOfFortune));
		}

		private void Start()
		{
			_rewards.InitRewards(Manager<GameConfigManager>.Instance.WheelOfFortuneConfig.Rewards);
		}

		public void Spin()
		{
			if (_isSpinning || Manager<WheelOfFortuneManager>.Instance.SpinCount <= 0)
			{
				return;
			}

			_isSpinning = true;
			Manager<WheelOfFortuneManager>.Instance.AddSpin(-1);

			var segments = Manager<GameConfigManager>.Instance.WheelOfFortuneConfig.segments;
			_segment = PickSegment(segments);

			// Segment i is laid out centred at 90 + (i - 0.5) * angle degrees (WheelOfFortuneRewards),
			// so it is under the pointer at the top when the wheel stands at -(i - 0.5) * angle.
			float segmentAngle = 360f / segments.Length;
			float target = -(_segment - 0.5f) * segmentAngle;
			float rest = Mathf.Repeat(_wheel.localEulerAngles.z - target, 360f);

			_wheel.DORotate(Vector3.back * (_fullTurns * 360f + rest), _spinDuration, RotateMode.FastBeyond360)
				.SetRelative().SetEase(Ease.OutCubic).OnComplete(SpinStopped);
			SpinStarted.Invoke();
		}

		private void SpinStopped()
		{
			SpinEnding.Invoke();
			_rewards.AnimateReward(_segment);
			RewardGained.Invoke(Manager<GameConfigManager>.Instance.WheelOfFortuneConfig.segments[_segment].reward);
			Timer.InvokeDelayed(_rewardShowDuration, EndSpin);
		}

		private void EndSpin()
		{
			_isSpinning = false;
			SpinEnded.Invoke();
		}

		private static int PickSegment(WheelOfFortuneConfig.Segment[] segments)
		{
			int weightSum = 0;
			foreach (var segment in segments)
			{
				weightSum += segment.weight;
			}

			int randOffset = Random.Range(0, weightSum);
			for (int i = 0; i < segments.Length; i++)
			{
				randOffset -= segments[i].weight;
				if (randOffset < 0)
				{
					return i;
				}
			}
			return segments.Length - 1;
		}
	}
}
