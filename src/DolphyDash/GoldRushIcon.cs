/*
 * Animates a three-shard UI icon. Each collected shard flies from its pickup spot to its slot, and
 * the third one triggers a blow-up sequence that scatters the shards and then raises
 * GoldRushPickupAnimEnded. All tweens are built once in Start, kept alive and paused, and
 * restarted for each pickup; they run on unscaled time. _currentShard counts the shards shown in
 * the current cycle and wraps to 0 after the third shard or when the game ends.
 * _blowSequencePlaying ensures an unpause resumes the sequence only if it was running.
 */
using UnityEngine;
using Zalvevex.Common;
using DG.Tweening;

namespace Zalvevex.DolphyDash
{
    public class GoldRushIcon : MonoBehaviour
    {
        private int _currentShard;
        public static BetterEvent GoldRushPickupAnimEnded = new BetterEvent(10);

        [SerializeField]
        protected GameObject[] _shards = new GameObject[3];

        Tweener[] _shardMoveTweens = new Tweener[3];
        Tween _scale;
        Sequence _blowSequence;
        AudioSource _audioSource;
        bool _blowSequencePlaying;

        [SerializeField]
        protected TimeScaleIndependentParticle _particles;

        void Awake()
        {
        }

        void Start()
        {
            GoldRushManager.ShardCollected.Add(ShardCollected);
            GameMaster.GameEnded.Add(GameEnded);

            for (int i = 0; i < 3; i++)
            {
                // From() with a zero target makes each tween move the shard from a start point
                // into its placed position; ShardCollected later replaces that start with the
                // pickup's screen point.
                _shardMoveTweens[i] = _shards[i].transform.DOMove(Vector3.zero, 0.5f, false).SetEase(Ease.InOutSine).SetAutoKill(false).From().SetUpdate(true).Pause();
            }

            // Pulses to 1.2 scale over 0.2 s, forward and back, after a 0.5 s delay that matches
            // the shard flight time.
            _scale = transform.DOScale(1.2f, 0.2f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).SetDelay(0.5f).SetUpdate(true).Pause();

            _audioSource = GetComponent<AudioSource>();

            _blowSequence = DOTween.Sequence();
            // Timeline: at 0.5 s the icon centers and starts growing, at 0.9 s the shake starts
            // and particles fire as centering ends, and at 1.2 s the three shards are pushed
            // outward relative to where they sit.
            _blowSequence.Insert(0.5f, transform.DOLocalMove(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.InOutSine).OnComplete(PlayParticles));
            _blowSequence.Insert(0.5f, transform.DOScale(2.5f, 1.2f));
            _blowSequence.Insert(0.9f, transform.DOShakePosition(0.5f, 50, 20, 90, false, true));
            _blowSequence.Insert(1.2f, _shards[0].transform.DOLocalMove(new Vector3(-600, 800, 0), 0.5f, false).SetRelative(true).SetEase(Ease.InQuad));
            _blowSequence.Insert(1.2f, _shards[1].transform.DOLocalMove(new Vector3(-600, -800, 0), 0.5f, false).SetRelative(true).SetEase(Ease.InQuad));
            _blowSequence.Insert(1.2f, _shards[2].transform.DOLocalMove(new Vector3(1000, 0, 0), 0.5f, false).SetRelative(true).SetEase(Ease.InQuad));
            _blowSequence.SetAutoKill(false).SetUpdate(true).OnComplete(GoldRushPickupAnimationEnded).Pause();

            PauseManager.StatusChanged += Paused;

            for (int i = 0; i < 3; i++)
            {
                _shards[i].SetActive(false);
            }
            _currentShard = 0;
        }

        private void Paused(bool isPaused)
        {
            if (isPaused)
            {
                // The sequence runs on unscaled time, so a zero time scale alone would not stop
                // it.
                _blowSequence.Pause();
            }
            else if (_blowSequencePlaying)
            {
                _blowSequence.Play();
            }
        }

        private void PlayParticles()
        {
            _particles.Play(1.3f);
        }

        private void GoldRushPickupAnimationEnded()
        {
            for (int i = 0; i < 3; i++)
            {
                _shards[i].SetActive(false);
            }
            GoldRushPickupAnimEnded.Invoke();
            _blowSequencePlaying = false;
        }

        private void GameEnded()
        {
            _blowSequencePlaying = false;

            for (int i = 0; i < 3; i++)
            {
                _shards[i].SetActive(false);
            }
            _currentShard = 0;
        }

        private void ShardCollected(Vector3 obj)
        {
            if (_currentShard == 0)
            {
                // Returns the blow sequence to its start so the icon's position and scale are
                // restored before a new cycle begins.
                _blowSequence.Rewind();
            }

            // Converts the pickup's world position through viewport coordinates into the UI
            // camera's world space.
            Vector3 screenPosition = Manager<CameraManager>.Instance.UICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(obj));

            _shards[_currentShard].SetActive(true);
            _shardMoveTweens[_currentShard].ChangeStartValue(screenPosition, -1).Restart();
            _currentShard++;

            if (_currentShard < 3)
            {
                _scale.Restart();
            }
            else
            {
                _audioSource.Play();
                _blowSequence.Play();
                _currentShard = 0;
                _blowSequencePlaying = true;
            }
        }

    }
}
