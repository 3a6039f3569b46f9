/*
 * A pooled UI particle. It first drifts along its launch velocity, then homes in, ever faster, on
 * the soft or premium currency icon position published by CurrencyLabel. It returns to the pool
 * when it arrives or when the game pauses.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class CurrencyAnimationParticle : Base
    {
        private Vector3 _baseVelocity;
        private float _velocity;
        private Vector3 _targetPosition;

        private UnityEngine.UI.Image _image;

        [SerializeField]
        public AnalyticsManager.CurrencyType _currencyType;

        protected override void Awake()
        {
            base.Awake();
            _image = GetComponent<UnityEngine.UI.Image>();
            PausePanel.GamePaused.Add(DestroyMe);
        }

        private void OnDestroy()
        {
            PausePanel.GamePaused.Remove(DestroyMe);
        }

        private void OnEnable()
        {
            _velocity = 0f;
            _image.color = Color.white;
            // The target is read on every spawn from CurrencyLabel's static positions, so those
            // labels must have run Awake before particles are enabled.
            _targetPosition = (_currencyType == AnalyticsManager.CurrencyType.Premium ? CurrencyLabel.HCPosition : CurrencyLabel.SCPosition);
        }

        public void SetVelocity(Vector2 velocity)
        {
            _baseVelocity = new Vector3(velocity.x, velocity.y, 0);
        }

        public void SetAlpha(float val)
        {
            _image.color = new Color(1f, 1f, 1f, val);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            // Each frame takes a 4*dt share of the remaining launch velocity and moves by it, so
            // the drift decays exponentially; at 60 fps that is about 6.7% per frame.
            Vector3 slow = Vector3.Lerp(Vector3.zero, _baseVelocity, 4f * dt);
            _baseVelocity -= slow;

            transformCached.position += slow;

            // Homing speed grows by 50 per second, but it is then applied as a per-frame distance
            // without scaling by dt.
            _velocity += 50f * dt;

            Vector3 dir = _targetPosition - transformCached.position;
            // The particle counts as arrived once the remaining distance is shorter than this
            // frame's step, so it never overshoots the icon.
            if (dir.sqrMagnitude < _velocity * _velocity)
            {
                DestroyMe();
                return;
            }
            dir = dir.normalized * _velocity;
            transformCached.position += dir;
        }

        private void DestroyMe()
        {
            ObjectPoolManager.DestroyPooled(gameObject);
        }
    }
}
