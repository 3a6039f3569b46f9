/*
 * Plays the SoundPlayer on this object whenever the wheel of fortune raises RewardGained. The
 * handler is added in Awake and removed in OnDestroy so it is not called after the object is
 * destroyed.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class WheelOfFortuneAwardSound : MonoBehaviour
    {
        private SoundPlayer _player;

        private void Awake()
        {
            _player = GetComponent<SoundPlayer>();
            WheelOfFortune.RewardGained.Add(OnRewardGained);
        }

        private void OnDestroy()
        {
            WheelOfFortune.RewardGained.Remove(OnRewardGained);
        }

        private void OnRewardGained(Reward aReward)
        {
            _player.Play();
        }
    }
}
