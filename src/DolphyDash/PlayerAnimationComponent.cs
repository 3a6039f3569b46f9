/*
 * Drives the player model's Animator from gameplay events. Awake subscribes to movement, dash,
 * death, continue and game-state events and instantiates the equipped skin under the body
 * transform; every later animator call goes to the Animator found in that model. Jumps are timed
 * from vertical velocity and gravity so the jump loops and playback speed fit the flight time.
 * Death saves the animator speed, and the end of a continue countdown restores it.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class PlayerAnimationComponent : MonoBehaviour
    {
        private GameObject _model;
        private Animator _bodyAnimator;
        private Transform _bodyTransform;
        /// <summary>
        /// Jump loops played so far and the number planned by SetJump; JumpLoopEnded compares them.
        /// </summary>
        private int _currentLoops;
        private int _maxLoops;
        /// <summary>
        /// Speed saved on death and restored when the continue countdown ends.
        /// </summary>
        private float _oldSpeed;

        public static BetterEvent SkinChanged = new BetterEvent(10);
        
        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            _bodyTransform = transform.Find("body");
            SkinManager.SkinPicked.Add(SkinPicked);
            PlayerHealthComponent.Died.Add(Died);
            PlayerMovementComponent.JumpStarted.Add(JumpStarted);
            PlayerMovementComponent.JumpEnded.Add(JumpEnded);
            DashManager.HeadStartUsed.Add(HeadStartUsed);
            DashManager.HeadStartEnded.Add(HeadStartEnded);
            DashManager.DashStarted.Add(DashStarted);
            DashManager.DashEnded.Add(DashEnded);
            DolphinAnimationEvents.JumpLoopEnded.Add(JumpLoopEnded);
            ContinueManager.ContinueCountdownStarted.Add(InitContinue);
            ContinueManager.ContinueCountdownEnded.Add(Continued);
            GameMaster.GameStarted.Add(GameStarted);
            GameMaster.GameEnded.Add(GameEnded);
            GameplayInput.InputLeftStarted.Add( InputGameplay );

            // Loads the equipped skin right away, so the Animator exists before any event handler
            // runs.
            SkinPicked(Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Model);
        }

        private void InputGameplay()
        {
            // Each left input during gameplay, while swimming and not head-start locked, adds 0.5
            // to the animator speed. The speed stays raised until something sets it again, such as
            // a game start, a jump end or a dash.
            if (!Manager<DashManager>.Instance.HeadStartInputLock && 
                PlayerMovementComponent.Instance.isSwimming &&
                Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
            {
                AnimatorAddSpeed(0.5f);
            }
        }
        
        private void GameStarted()
        {
            AnimatorSetBool(Consts.AnimationHashes.isSwimming, true);
            AnimatorSetSpeed(1f);
        }
        
        private void GameEnded()
        {
            AnimatorSetBool(Consts.AnimationHashes.isHeadStart, false);
            AnimatorSetSpeed(1f);
        }

        private void InitContinue()
        {
            AnimatorSetBool(Consts.AnimationHashes.isSwimming, true);
            AnimatorSetTrigger(Consts.AnimationHashes.Continued);
        }
        
        private void Continued()
        {
            AnimatorSetSpeed(_oldSpeed);
        }

        private void JumpStarted()
        {
            // Time to rise and fall back to the same height is 2·v/g; for example, v = 10 and g =
            // 20 give 1 s. During a dash the jump animation is skipped.
            float totalTimeToFall = 2f * PlayerMovementComponent.Instance.velocityY / Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration;

            if (Manager<DashManager>.Instance.IsDashing)
            {
                return;
            }

            SetJump(totalTimeToFall);
        }

        private void SetJump(float aTime)
        {
            // Flights of 0.75 s or less keep the swim animation.
            if(aTime > 0.75f)
            {
                AnimatorSetBool(Consts.AnimationHashes.isSwimming, false);

                // Loops = floor(1.5·t − 0.5). For example, t = 2 gives 2 (high jump with loops), t
                // = 1 gives 1 (high jump, no loops), and t = 0.8 gives 0 (neither).
                _maxLoops = (int) (1.5 * aTime - 0.5);
                
                _currentLoops = 0;
                AnimatorSetBool(Consts.AnimationHashes.highJump, _maxLoops > 0);
                AnimatorSetBool(Consts.AnimationHashes.JumpingLoops, _maxLoops > 1);
                
                // At least one loop is assumed, so zero planned loops still give a positive speed.
                // For example, t = 2 with 2 loops gives 3.3·2/2 = 3.3, and t = 0.8 gives 3.3/0.8 ≈
                // 4.1.
                AnimatorSetSpeed(3.3f * Mathf.Max(_maxLoops,1) / aTime);
            }
        }

        private void JumpEnded()
        {
            AnimatorSetBool(Consts.AnimationHashes.highJump, false);
            AnimatorSetBool(Consts.AnimationHashes.isSwimming, true);           
            AnimatorSetSpeed(1f);
        }        

        private void HeadStartUsed()
        {
            AnimatorSetSpeed(1f);
            AnimatorSetBool(Consts.AnimationHashes.isHeadStart, true);
            AnimatorSetTrigger(Consts.AnimationHashes.DashStarted);
        }
        
        private void HeadStartEnded()
        {
            AnimatorSetBool(Consts.AnimationHashes.isHeadStart, false);
        }

        private void DashStarted()
        {
            AnimatorSetSpeed(1f);
            AnimatorSetTrigger(Consts.AnimationHashes.DashStarted);
        }

        private void DashEnded()
        {
            float currentPositionY = PlayerMovementComponent.Instance.positionCached.y;  
            float currentVelocityY = PlayerMovementComponent.Instance.velocityY;  
            
            // A dash ending at or below height 0 starts no jump animation.
            if (currentPositionY>0)
            {
                
                // Time to reach height 0 from height h with upward speed v: v/g to the peak plus
                // sqrt(2·(v²/(2g) + h)/g) to fall from the peak height v²/(2g) + h. For example, v
                // = 0, h = 5 and g = 10 give 1 s.
                float totalTimeToFall = Mathf.Sqrt(2f * (currentVelocityY * currentVelocityY / (2f * Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration) + currentPositionY) / Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration) + currentVelocityY / Manager<GameConfigManager>.Instance.GameplayConfig.gravitationalAcceleration;
                
                SetJump(totalTimeToFall);
            }
        }

        private void JumpLoopEnded()
        {
            _currentLoops++;
            // Looping stops one loop early so the last pass leaves the loop; with 3 planned loops
            // the flag clears after the second loop ends.
            if (_currentLoops + 1 >= _maxLoops)
                AnimatorSetBool(Consts.AnimationHashes.JumpingLoops, false);
        }

        private void Died()
        {
            // Stored before forcing speed 1 so Continued can bring back the pre-death speed.
            _oldSpeed = AnimatorGetSpeed();
            AnimatorSetSpeed(1f);
            AnimatorSetTrigger(Consts.AnimationHashes.Died);
        }

        private void SkinPicked(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }

            // Unity names instantiated copies after the prefab plus "(Clone)", so picking the skin
            // already shown keeps the current model and only raises SkinChanged.
            if (_model == null || _model.name != $"{obj.name}(Clone)")
            {
                if (_model != null)
                {
                    Destroy(_model);
                }

                // The new model goes under the body transform at zero local position and rotation,
                // and its Animator becomes the one all Animator* methods use.
                _model = Instantiate(obj, _bodyTransform);
                _bodyAnimator = _model.GetComponentInChildren<Animator>();
                var tmpTransform = _model.transform;
                tmpTransform.localPosition = Vector3.zero;
                tmpTransform.localRotation = Quaternion.identity;
            }
            
            // Raised even when the model was kept; WaterDropsParticles uses it to refresh its mesh
            // source.
            SkinChanged.Invoke();
        }
        
        public void AnimatorSetSpeed(float value)
        {
            // Every Animator* method needs a model with an Animator, which only SkinPicked with a
            // non-null prefab provides.
            _bodyAnimator.speed = value;
        }
        
        public void AnimatorAddSpeed(float value)
        {
            _bodyAnimator.speed += value;
        }
        
        public float AnimatorGetSpeed()
        {
            return _bodyAnimator.speed;
        }

        public void AnimatorSetBool(int hash, bool value)
        {
            _bodyAnimator.SetBool(hash, value);
        }

        public void AnimatorResetTrigger(int trigger)
        {
            _bodyAnimator.ResetTrigger(trigger);
        }
        
        public void AnimatorSetTrigger(int trigger)
        {
            _bodyAnimator.SetTrigger(trigger);
        }
    }
}
