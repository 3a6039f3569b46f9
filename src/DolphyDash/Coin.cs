/*
 * A coin pickup. Collecting it shrinks the coin away, starts a currency animation at its screen
 * spot, credits a fish, and plays a clip whose index climbs with quick successive pickups. Coins
 * in a set report both collection and disabling to the set manager.
 */
using System;
using DG.Tweening;
using Zalvevex.Common;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zalvevex.DolphyDash
{
    class Coin : Pickup
    {
        private bool _collected;
        private Tweener _tween;
        private SoundPlayer _soundPlayer;
        /// <summary>
        /// Shared by all coins; counts the pickups that each come within PITCH_GROW_TIME of the one
        /// before.
        /// </summary>
        private static int _currentPitch;
        private static float _lastCollectTime;
        private const float PITCH_GROW_TIME = 0.7f;
        private int _setId = -1; //-1 denotes not in a set
        protected override void Awake()
        {
            base.Awake();
            // Kept alive and paused so that OnEnable can rewind it when the coin is reused; when
            // it completes, the coin is removed.
            _tween = transformCached.DOScale(0, 0.5f).SetEase(Ease.OutQuint)
                .OnComplete(Delete).SetAutoKill(false).Pause();
            _soundPlayer = GetComponent<SoundPlayer>();
        }


        public override void OnEnable()
        {
            base.OnEnable();
            _tween.Rewind();
            _setId = -1;
            _collected = false;
        }

        public override bool Collect()
        {
            if (!_collected)
            {
                _tween.Play();
                // Converts the coin's screen position into the UI camera's world space, so the
                // animation starts where the coin appears.
                Vector3 pos = Manager<CameraManager>.Instance.UICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(transformCached.position));
                CurrencyAnimation.Instance.CurrencyAdded(1, pos, AnalyticsManager.CurrencyType.Soft, 1, false);
                var currentTime = Time.time;
                // Pickups at 0, 0.5 and 0.9 s give counts 0, 1 and 2; a gap of 0.7 s or more
                // resets the count to 0.
                if (currentTime - _lastCollectTime < PITCH_GROW_TIME)
                {
                    _currentPitch++;
                }
                else
                {
                    _currentPitch = 0;
                }

                _lastCollectTime = currentTime;
                _soundPlayer.pitch = _currentPitch <= 6 ? 1 : 1 + Random.Range(-0.03f, 0.03f);
                // The clip index follows the count up to 6, so sounds needs seven entries. Beyond
                // 6 the last clip repeats with ±0.03 pitch jitter on top of RandomPitch.
                _soundPlayer.PlayClip(Mathf.Min(_currentPitch, 6), true);
                _collected = true;
                Manager<PlayerScoreComponent>.Instance.CollectFish();
                if (_setId != -1)
                {
                    Manager<CoinSetManager>.Instance.DeleteCoin(_setId, gameObject, _collected);
                }

                return true;
            }

            return false;
        }

        public void AddToSet(int id)
        {
            _setId = id;
            Manager<CoinSetManager>.Instance.AddToSet(id, gameObject);
        }

        private void OnDisable()
        {
            // A coin disabled without being collected still leaves its set, reported as
            // uncollected.
            if (!_collected && _setId != -1)
            {
                Manager<CoinSetManager>.Instance.DeleteCoin(_setId, gameObject, _collected);
            }

        }

        private void Delete()
        {
            Manager<ObjectManager>.Instance.RemoveObject(this);
        }
    }
}
