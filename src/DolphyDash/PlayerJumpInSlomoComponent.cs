/*
 * Briefly slows time while the player falls from a high jump. A jump peak above 5 arms the effect,
 * and a later position below a velocity-dependent height applies slow motion with factor 0.15. A
 * timer removes it after 0.2, and dash starts, game starts and game ends remove it early.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class PlayerJumpInSlomoComponent : MonoBehaviour
    {
        private const float _slomoPoint = 3f;
        private const float _slomoMod = 0.15f;
        private const float _slomoTime = 0.2f;
        private bool _isSlomo;
        private bool _isSlomoReady;
        private Timer.Task _clearSlomoTask;
		
        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            PlayerMovementComponent.PositionChanged.Add(PlayerPositionChanged);
            DashManager.DashStarted.Add(ClearSlomo);
            GameMaster.GameStarted.Add(ClearSlomo);
            GameMaster.GameEnded.Add(ClearSlomo);
            PlayerMovementComponent.JumpPeak.Add(PrepareSlomo);
        }

        private void OnDestroy()
        {
            PlayerMovementComponent.PositionChanged.Remove(PlayerPositionChanged);
            DashManager.DashStarted.Remove(ClearSlomo);
            GameMaster.GameStarted.Remove(ClearSlomo);
            GameMaster.GameEnded.Remove(ClearSlomo);
            PlayerMovementComponent.JumpPeak.Remove(PrepareSlomo);
        }

        private void PlayerPositionChanged(Vector3 newPosition)
        {
            if (_isSlomoReady && !_isSlomo)
            {
                // The threshold is 3 − 0.22·vy. Falling velocity is negative, so faster falls
                // trigger higher up; for example, vy = −10 gives 5.2. No slow motion while dashing
                // or swimming.
                if (newPosition.y < _slomoPoint - 0.22f * PlayerMovementComponent.Instance.velocityY && !Manager<DashManager>.Instance.IsDashing && !PlayerMovementComponent.Instance.isSwimming)
                {
                    _isSlomo = true;
                    // Disarmed so one peak gives at most one slow motion.
                    _isSlomoReady = false;
                    Manager<TimeManager>.Instance.ApplySloMo(_slomoMod);
                    _clearSlomoTask = Timer.InvokeDelayed(_slomoTime, ClearSlomo);
                }
            }
        }

        private void PrepareSlomo(float peakHeight)
        {
            _isSlomoReady = peakHeight > 5f;
        }

        private void ClearSlomo()
        {
            // Only removes what was applied, so extra calls from events do not remove the modifier
            // twice.
            if (_isSlomo)
            {
                _isSlomo = false;
                Manager<TimeManager>.Instance.RemoveSloMo(_slomoMod);
            }
        }
    }
}
