/*
 * Shows every unlocked skin on one card. SetSkins activates the card, passes the rewards to the
 * icon list and replays a scale-in tween that plays sparks when it completes.
 */
using DG.Tweening;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class LevelUpRewardSkins : MonoBehaviour
    {
        [SerializeField]
        private Transform _container = null;
        [SerializeField]
        private LevelSkinsUnlockedIcons _skinIcons = null;
        [SerializeField]
        private ParticleSystem _sparks = null;

        private Tween _containerTween = null;

        void Awake()
        {
            // Paused and not auto-killed, so each SetSkins call can Restart it from scale 0.
            _containerTween = _container.DOScale(0, 0.5f).From().SetEase(Ease.OutQuad).
            SetAutoKill(false).Pause().
            OnComplete(PlaySparks);
        }

        void PlaySparks()
        {
            _sparks.Play();
        }

        public void SetSkins(Reward[] aReward)
        {
            gameObject.SetActive(true);

            _skinIcons.SetSkins(aReward);
            _containerTween.Restart();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
