/*
 * Lays out the wheel's reward slots and highlights the slot that was won. InitRewards places one
 * pooled reward for each entry on a circle around this rect, each rotated to its angle.
 * AnimateReward indexes that same array, so InitRewards must run first and num must be within
 * range.
 */
using DG.Tweening;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class WheelOfFortuneRewards : MonoBehaviour
    {
        [SerializeField] protected GameObject _rewardPrefab;
        [SerializeField] private ParticleSystem _sparks;

        private Transform[] _rewards;

        public void InitRewards(Reward[] rewards)
        {
            _rewards = new Transform[rewards.Length];

            // Each slot spans 360/n degrees; with 8 rewards that is 45.
            var angle = 360f / rewards.Length;
            //starting from top
            float rewardAngle;

            // The slot radius is 0.66 of this rect's width.
            var toCenterDist = 0.66f * GetComponent<RectTransform>().rect.width;
            for (int i = 0; i < rewards.Length; i++)
            {
                // Slot i sits half a slot before 90 + i*angle, counterclockwise. With 8 rewards,
                // slot 0 is at 67.5 degrees and slot 1 at 112.5.
                rewardAngle = 90 + (i - 0.5f) * angle;
                var reward = ObjectPoolManager.CreatePooled(_rewardPrefab, transform.position + 
                    (toCenterDist * (Vector3.up * Mathf.Sin(rewardAngle * Mathf.Deg2Rad) + Vector3.right * Mathf.Cos(rewardAngle * Mathf.Deg2Rad))), Quaternion.Euler(0, 0, rewardAngle));
                _rewards[i] = reward.transform;
                // Reparenting keeps world scale, so the local scale is reset to one afterwards.
                _rewards[i].SetParent(transform);
                _rewards[i].localScale = Vector3.one;
                // i % 2 alternates between 0 and 1 for neighbouring slots.
                reward.GetComponent<WheelOfFortuneReward>().SetReward(rewards[i], i % 2);
            }

        }

        public void AnimateReward(int num)
        {
            _rewards[num].DOScale(1.15f * Vector3.one, 0.3f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutBack).Play();
            // The sparks are moved at once but start 0.2 s after the scale pulse begins.
            Timer.InvokeDelayed(0.2f, PlayParticles);
            _sparks.transform.position = _rewards[num].Find("Icon").position;
        }

        private void PlayParticles()
        {
            _sparks.Play();
        }
    }
}
