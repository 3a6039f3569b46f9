/*
 * Moves the player each frame. Horizontal speed grows logarithmically with distance. Vertical
 * speed comes from input-driven swimming under water or from gravity in the air. Awake hooks
 * input, state, continue, death, tutorial and pause events to handlers that change the shared
 * velocity, jump-force and acceleration-offset fields that Update reads. SetSwimming handles
 * surface crossings, and the static events broadcast jumps, peaks and position changes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class PlayerMovementComponent : Base
    {
        public static BetterEvent JumpStarted = new BetterEvent(10);
        public static BetterEvent<float> JumpPeak = new BetterEvent<float>(10);
        public static BetterEvent JumpEnded = new BetterEvent(10);
        public static BetterEvent<Vector3> PositionChanged = new BetterEvent<Vector3>(10);
        
        public static PlayerMovementComponent Instance;

        private Transform _bodyTransform;

        [SerializeField] protected GameObject _particlesJumpInPrefab;
        [SerializeField] protected GameObject _particlesJumpOutPrefab;
        [SerializeField] protected GameObject _jumpOutSFX;
        [SerializeField] protected GameObject[] _splashSFX;
        protected ParticleSystem _dashParticles;
        protected ParticleSystem _dashParticles2;


        private PlayerAnimationComponent _playerAnimationComponent;
        /// <summary>
        /// Faces up with its top toward the back; used as the spawn rotation for splashes and sound
        /// objects.
        /// </summary>
        private Quaternion quaternionUB = Quaternion.LookRotation(Vector3.up, Vector3.back);


        /// <summary>
        /// Constants of the acceleration curve; set by InitLogarithmicAccelerationParameters and
        /// read by GetAcceleration.
        /// </summary>
        private float _logOffsetY;
        private float _logOffsetX;
        private float _logMultiply;

        public float currentAcceleration { get; private set; }
        public float velocityX { get; private set; }
        public float velocityY { get; private set; }
        public bool isSwimming { get; private set; }

        public float RotationZ
        {
            get { return _bodyTransform.eulerAngles.z; }
        }

        /// <summary>
        /// _isSwimmingUp is the hold-input flag; _jumpingForce is the upward impulse still to be
        /// fed into velocityY while swimming.
        /// </summary>
        private bool _isSwimmingUp = false;
        private float _jumpingForce = 0f;
        /// <summary>
        /// The descent speed that the near-depth smoothing in Update eases toward; reset to 0 at
        /// each jump peak.
        /// </summary>
        private float _fallingVelocity;

        [HideInInspector]
        public Vector3 positionCached;

        protected override void Awake()
        {
            base.Awake();
            InitLogarithmicAccelerationParameters();
            Instance = this;
            _bodyTransform = transform.Find("body");
            velocityX = Manager<GameConfigManager>.Instance.GameplayConfig.startingVelocityX;
            _playerAnimationComponent = GetComponent<PlayerAnimationComponent>();

            // Both handlers listen to the same press, and isHoldInput decides which one acts.
            GameplayInput.InputLeftStarted.Add(InputGameplay);
            GameplayInput.InputLeftStarted.Add(InputGameplayStarted);
            GameplayInput.InputLeftEnded.Add(InputGameplayEnded);
            GameplayInput.InputRightStarted.Add(InputDash);

            GameMaster.GameEnded.Add(StartIdle);
            GameMaster.GameStateChanged.Add(gameState =>
            {
                if (gameState == eGameState.eGameState_BoosterScreen)
                    StartGame();
            });
            ContinueManager.ContinueCountdownStarted.Add(InitContinue);

            PlayerHealthComponent.Died.Add(Die);
            TutorialManager.TutorialEvent.Add(TutorialEvent);

            // Pausing releases a held input, so the player does not keep rising after resuming.
            PausePanel.GamePaused.Add(InputGameplayEnded);

            StartGame();
        }

        private void InitLogarithmicAccelerationParameters()
        {
            _logOffsetY = Manager<GameConfigManager>.Instance.GameplayConfig.accelerationFlatness;
            // With flatness f, this offset is e^f - 1, which makes the curve term ln(d + e^f - 1)
            // - f equal 0 at distance 1.
            _logOffsetX = Mathf.Pow(2.7182817f, _logOffsetY) - 1;
            // Scales the curve so GetAcceleration returns estimatedAcceleration at
            // estimatedDistance: flatness 0, acceleration 2 and distance 1000 give a multiplier of
            // 1/ln 1000 ≈ 0.145.
            _logMultiply =
                (Manager<GameConfigManager>.Instance.GameplayConfig.estimatedAcceleration - 1) /
                (Mathf.Log(Manager<GameConfigManager>.Instance.GameplayConfig.estimatedDistance + _logOffsetX) -
                 _logOffsetY);
        }

        public void StartIdle()
        {
            currentAcceleration = 1;
            isSwimming = true;
            _bodyTransform.localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
        }

        /// <summary>
        /// Runs from Awake and whenever the booster screen opens; clears the velocities, the jump
        /// force and the accumulated acceleration offset.
        /// </summary>
        public void StartGame()
        {
            ResetPosition();
            _jumpingForce = 0;
            _isSwimmingUp = false;
            _accelerationOffset = 0f;
            isSwimming = true;
            velocityX = Manager<GameConfigManager>.Instance.GameplayConfig.startingVelocityX;
            velocityY = 0;
            _fallingVelocity = -2;
            currentAcceleration = 1;
        }

        private void ResetPosition()
        {
            _bodyTransform.localPosition = Vector3.zero;
            gameObject.SetActive(false);
            positionCached = new Vector3(0, -4, 0);
            PositionChanged.Invoke(positionCached);
            transformCached.localPosition = positionCached;
            gameObject.SetActive(true);
        }

        public void SetSplashing(bool v)
        {
        }

        /// <summary>
        /// Acts only when the state actually changes, so repeated calls with the same value do
        /// nothing.
        /// </summary>
        public void SetSwimming(bool v)
        {
            if (v != isSwimming)
            {
                isSwimming = v;

                Vector3 position = positionCached;
                Vector4 X = new Vector4(1, 0, 2, 1);
                Vector4 Z = new Vector4(0, 1, 1, 2);
                // Gives the water phase at the player's x and z: four sine phases x, z, 2x + z and
                // x + 2z, scaled by wave length and shifted by time times speed.
                Vector4 worldPos = Vector4.Scale((position.x * X) + (position.z * Z), WaterManager.wavesLength) + (WaterManager.WaterTime * WaterManager.wavesSpeed);

                // The strength-weighted sum of the four sines divided by 4; splashes spawn at this
                // surface height rather than at the player's y.
                position.y = Vector4.Dot(new Vector4(Mathf.Sin(worldPos.x), Mathf.Sin(worldPos.y), Mathf.Sin(worldPos.z), Mathf.Sin(worldPos.w)), WaterManager.wavesStrength) * 0.25f;

                if (isSwimming)
                {

                    JumpEnded.Invoke();
                    GameObject splash = ObjectPoolManager.CreatePooled(_particlesJumpInPrefab, position, quaternionUB);

                    // Splash size follows impact speed: velocityY -5 gives 1.0, and speeds below
                    // 1.25 clamp to 0.25.
                    var val = Mathf.Clamp(Math.Abs(velocityY) * 0.2f, 0.25f, 1.5f);
                    Manager<DelfinekComponentCache>.Instance.TransformCache.Get(splash, false).localScale = new Vector3(val, val, val);
                    Manager<DelfinekComponentCache>.Instance.ParticleScalledBurstCache.Get(splash, false).ScaleBurst(val);

                    ObjectPoolManager.DestroyPooled(splash, 3f);
                    // The splash sound index is |velocityY| / 2.4, truncated and capped at the
                    // last entry, so -5 picks entry 2.
                    ObjectPoolManager.DestroyPooled(ObjectPoolManager.CreatePooled(_splashSFX[Mathf.Min((int)Mathf.Abs(velocityY / 2.4f), _splashSFX.Length - 1)], position, quaternionUB), 2f);
                }
                else
                {
                    // Predicts the apex as v²/(2g) + y in display units, caps it and rounds it to
                    // the grid: v 6, g 10, y -0.2, multiplier 10 and grid 5 give 16, which rounds
                    // to 15.
                    var estimatedHighestPoint = Mathf.RoundToInt(Mathf.Min(Manager<GameConfigManager>.Instance.GameplayConfig.maxJumpHeight, (velocityY * velocityY / (2 * Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration) + positionCached.y) * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier) / Manager<GameConfigManager>.Instance.GameplayConfig.jumpDiscretizationGrid) * Manager<GameConfigManager>.Instance.GameplayConfig.jumpDiscretizationGrid;
                    if (estimatedHighestPoint >= Manager<GameConfigManager>.Instance.GameplayConfig.jumpDiscretizationGrid)
                    {
                        // Inverts the apex formula so the jump peaks exactly on the grid value:
                        // 1.7 × 2 × 10 = 34, so velocityY becomes about 5.83. An apex that rounds
                        // below one grid step keeps the original speed.
                        var newVerticalVelocity = (estimatedHighestPoint / Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier - positionCached.y) * 2 * Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration;
                        if (newVerticalVelocity > 0)
                            velocityY = Mathf.Sqrt(newVerticalVelocity);
                    }
                    JumpStarted.Invoke();

                    if (Mathf.Abs(velocityY) > 2.8f)
                    {
                        ObjectPoolManager.DestroyPooled(ObjectPoolManager.CreatePooled(_jumpOutSFX, positionCached, quaternionUB), 3f);
                    }
                    SetSplashing(false);
                    GameObject splash = ObjectPoolManager.CreatePooled(_particlesJumpOutPrefab, position, quaternionUB);

                    var val = Mathf.Clamp(Math.Abs(velocityY) * 0.2f, 0.25f, 1.5f);
                    Manager<DelfinekComponentCache>.Instance.TransformCache.Get(splash, false).localScale = new Vector3(val, val, val);
                    Manager<DelfinekComponentCache>.Instance.ParticleScalledBurstCache.Get(splash, false).ScaleBurst(val);


                    ObjectPoolManager.DestroyPooled(splash, 3f);
                }
            }
        }

        private void InputGameplay()
        {
            // Tap mode: each press adds jumpingPower, but only while swimming during gameplay.
            if (!Manager<GameConfigManager>.Instance.GameplayConfig.isHoldInput &&
                !Manager<DashManager>.Instance.HeadStartInputLock)
            {
                if (isSwimming && Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
                {
                    _jumpingForce += Manager<GameConfigManager>.Instance.GameplayConfig.jumpingPower;
                }
            }
        }

        private void InputGameplayStarted()
        {
            // Hold mode: the flag stays set until release, and Update ramps the force while it is
            // set.
            if (Manager<GameConfigManager>.Instance.GameplayConfig.isHoldInput &&
                !Manager<DashManager>.Instance.HeadStartInputLock)
            {
                _isSwimmingUp = true;
            }
        }

        private void InputGameplayEnded()
        {
            if (Manager<GameConfigManager>.Instance.GameplayConfig.isHoldInput &&
                !Manager<DashManager>.Instance.HeadStartInputLock)
            {
                _isSwimmingUp = false;
            }
        }

        private void InputDash()
        {
            if (!Manager<DashManager>.Instance.HeadStartInputLock && Manager<PlayerHealthComponent>.Instance.IsAlive)
            {
                // UseDash is evaluated first, so it runs even while swimming; only an airborne
                // dash changes the motion.
                var dashingInTheWater = Manager<DashManager>.Instance.UseDash() && !isSwimming;
                // Forces a dive of at least 3 units per second: velocityY 4 becomes -3, -5 is left
                // alone, and the body snaps to the new heading.
                if (dashingInTheWater && velocityY > -3f)
                {
                    velocityY = -3f;
                    _bodyTransform.localRotation = Quaternion.LookRotation(Vector3.forward,
                        Vector3.Cross(
                            new Vector3(
                                velocityX * Manager<GoldRushManager>.Instance.GoldRushSpeedMultiplier, velocityY, 0),
                            Vector3.back));
                }
            }
        }

        public void Update()
        {
            float dt = Time.deltaTime;

            if (isSwimming && Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
            {
                // Moves the force toward 9 by 20 × dt of the gap each frame; with dt of 0.05 or
                // more it jumps straight to 9.
                if (_isSwimmingUp)

                    _jumpingForce = Mathf.Lerp(_jumpingForce, 9, 20 * dt);
            }

            // Acceleration is driven by distance in display units; velocityX is the starting speed
            // times that factor.
            currentAcceleration = GetAcceleration(positionCached.x * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier);
            velocityX = currentAcceleration * Manager<GameConfigManager>.Instance.GameplayConfig.startingVelocityX;

            if (Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
            {
                // Sampled before this frame's change, so the peak check below sees the sign flip
                // from rising to falling. It stays false while the head-start lock holds, so no
                // peak fires then.
                bool isGoingUp = false;

                if (!Manager<DashManager>.Instance.HeadStartInputLock)
                {
                    // Player Y axis velocity
                    isGoingUp = velocityY > 0;
                    if (isSwimming)
                    {
                        // Moves 7 × dt of the remaining force into velocityY: force 10 at dt 0.02
                        // adds 1.4 and leaves 8.6, so the impulse decays over several frames.
                        var powerUsed = Mathf.Lerp(0, _jumpingForce, 7 * dt);
                        velocityY += powerUsed;
                        if (_jumpingForce > 0)
                        {
                            _jumpingForce -= powerUsed;
                            if (_jumpingForce < 0)
                                _jumpingForce = 0;
                        }

                        // Positive while the player is above targetSwimmingDepth, where underwater
                        // gravity, divided by DashSpeedMod, pulls it down.
                        var difference = positionCached.y + Manager<GameConfigManager>.Instance.GameplayConfig.targetSwimmingDepth;
                        if (difference > 0)
                            velocityY -= Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAccelerationUnderWater * dt / Manager<DashManager>.Instance.DashSpeedMod;
                        // Near the target, velocityY is floored at _fallingVelocity times
                        // difference over the smoothing distance. At or below the target the floor
                        // is 0, so descent stops there. Farther up, _fallingVelocity tracks
                        // velocityY.
                        if (difference < Manager<GameConfigManager>.Instance.GameplayConfig.fallingSmothingDistance)
                        {
                            _fallingVelocity -= Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAccelerationUnderWater * dt;
                            velocityY = Mathf.Max(velocityY, Mathf.Lerp(0, _fallingVelocity, difference / Manager<GameConfigManager>.Instance.GameplayConfig.fallingSmothingDistance));
                        }
                        else
                            _fallingVelocity = velocityY;
                        _playerAnimationComponent.AnimatorSetSpeed(Mathf.Lerp(_playerAnimationComponent.AnimatorGetSpeed(), 1, dt));
                    }
                    else
                        velocityY -= Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration * dt / Manager<DashManager>.Instance.DashSpeedMod;
                }

                // Apex is the frame where velocityY turns non-positive after rising; the height is
                // reported rounded in display units, and _fallingVelocity restarts from 0.
                if (isGoingUp && velocityY <= 0)
                {
                    _fallingVelocity = 0;
                    JumpPeak.Invoke(Mathf.Round(positionCached.y * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier));
                }

                //Limits the max falling speed
                if (isSwimming && velocityY < -Manager<GameConfigManager>.Instance.GameplayConfig.maxFallingSpeed)
                    velocityY = Mathf.Lerp(velocityY, -Manager<GameConfigManager>.Instance.GameplayConfig.maxFallingSpeed, 3 * dt);

                Vector3 movementVector;
                // During head start only the horizontal speed gets DashSpeedMod; otherwise the
                // whole vector is scaled.
                if (Manager<DashManager>.Instance.IsHeadStart)
                    movementVector = new Vector3(velocityX * Manager<GoldRushManager>.Instance.GoldRushSpeedMultiplier * Manager<DashManager>.Instance.DashSpeedMod,
                        velocityY,
                        0);

                else
                    movementVector = new Vector3(
                            velocityX * Manager<GoldRushManager>.Instance.GoldRushSpeedMultiplier, velocityY,
                        0) * Manager<DashManager>.Instance.DashSpeedMod;
                positionCached = transformCached.position;
                positionCached += movementVector * dt;
                transformCached.localPosition = positionCached;
                PositionChanged.Invoke(positionCached);

                // Turns the body's up axis perpendicular to the movement so the nose follows the
                // path, at up to 360 degrees per second.
                _bodyTransform.localRotation = Quaternion.RotateTowards(_bodyTransform.localRotation,
                    Quaternion.LookRotation(Vector3.forward,
                        Vector3.Cross(movementVector, Vector3.back)),
                    360f * dt);
            }
            else if (Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Continue && !Manager<PlayerHealthComponent>.Instance.continued)
            {
                // After death and before any continue, the body drifts by the velocity set in Die.
                _bodyTransform.localPosition += _deadVelocity * dt;
            }
        }



        private void TutorialEvent(string arg)
        {
            // These tutorial strings resume or freeze the acceleration curve; other strings are
            // ignored.
            if (arg == "EnableAcceleration")
            {
                ResumeAcceleration();
            }
            else if (arg == "DisableAcceleration")
            {
                PauseAcceleration();
            }
        }

        private void PauseAcceleration()
        {
            // Banks any pause already running before recording the new pause point, so two pauses
            // in a row lose no distance.
            ResumeAcceleration();
            _isAccelerationPaused = true;
            _accelerationPausePoint = positionCached.x * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier;
        }

        private void ResumeAcceleration()
        {
            if (_isAccelerationPaused)
            {
                _isAccelerationPaused = false;
                // Adds the distance covered while paused: pausing at 300 and resuming at 500 adds
                // 200, so the curve picks up again at 300.
                _accelerationOffset += positionCached.x * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier - _accelerationPausePoint;
            }
        }

        public float GetAcceleration(float distanceX)
        {
            // While paused, the curve input is frozen at the pause point minus earlier offsets.
            if (!_isAccelerationPaused)
                distanceX -= _accelerationOffset;
            else
                distanceX = _accelerationPausePoint - _accelerationOffset;

            // Distances of 0 or less give a factor of 1. With multiplier 0.145 and flatness 0,
            // distance 100 gives 1 + ln 100 × 0.145 ≈ 1.67.
            var value = distanceX > 0 ? (Mathf.Log(distanceX + _logOffsetX) - _logOffsetY) * _logMultiply : 0;

            // The booster removes a fraction of the extra speed: an applied value of 0.2 keeps 80%
            // of it.
            if (BoostersManager.IsBoosterActive(BoosterType.SkinBonusSlowDown))
                value = value * (1 - BoostersManager.GetCurrentlyAppliedValue(BoosterType.SkinBonusSlowDown));

            return 1 + value;
        }

        private Vector3 _deadVelocity;
        private float _accelerationOffset = 0f;
        private float _accelerationPausePoint = 0f;
        private bool _isAccelerationPaused = false;

        public void Die()
        {
            if (Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
            {
                _isSwimmingUp = false;
                // Points from the player toward the camera, shifted 3 units right, and moves 0.7
                // of that offset per second; Update applies it in the continue state.
                _deadVelocity = 0.7f *
                                (Camera.main.transform.position - positionCached + (3 * Vector3.right));

                Manager<TimeManager>.Instance.ClearSloMo();
                Manager<SoundManager>.Instance.FadeOutMusic();
            }
        }

        private void InitContinue()
        {
            velocityY = 0;
            _jumpingForce = 0;

            // Places the player at target swimming depth, where the smoothing floor in Update
            // starts at 0.
            positionCached.y = -Manager<GameConfigManager>.Instance.GameplayConfig.targetSwimmingDepth;
            transformCached.position = positionCached;
            _bodyTransform.localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);

            // Offsets the body backward by velocityX × 2.5 and tweens it back over 2.5 s;
            // SetUpdate(true) lets the tween run regardless of Unity's time scale.
            _bodyTransform.localPosition = Vector3.left * velocityX * 2.5f;
            _bodyTransform.DOLocalMove(Vector3.zero, 2.5f).SetAutoKill(true).SetUpdate(true).Play();
            isSwimming = true;
        }
    }
}
