/*
 * Emits water drops from the player's skinned mesh during jumps. The particle shape is pointed at
 * the first SkinnedMeshRenderer under the parent, once in Awake and again one second after every
 * skin change. Jump start enables and plays emission, and jump end or death disables it.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class WaterDropsParticles : MonoBehaviour
    {
        private ParticleSystem _particleSystem;

        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();

            PlayerAnimationComponent.SkinChanged.Add(SkinChangedDelayed);
            
            SkinChanged();
        }

        private void SkinChangedDelayed()
        {
            // Delayed so the lookup runs after SkinPicked's Destroy of the previous model has
            // taken effect, which Unity applies only at the end of the frame.
            Timer.InvokeDelayed(1f, SkinChanged);
        }

        private void SkinChanged()
        {
            var particleShape = _particleSystem.shape;
            particleShape.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
            // Takes the first match under the parent, so the current skin model must be the only
            // one there with such a renderer.
            particleShape.skinnedMeshRenderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>();
        }

        private void OnEnable()
        {
            PlayerMovementComponent.JumpStarted.Add(EnableParticles);
            PlayerMovementComponent.JumpEnded.Add(DisableParticles);
            PlayerHealthComponent.Died.Add(DisableParticles);
        }

        private void OnDisable()
        {
            PlayerMovementComponent.JumpStarted.Remove(EnableParticles);
            PlayerMovementComponent.JumpEnded.Remove(DisableParticles);
            PlayerHealthComponent.Died.Remove(DisableParticles);
        }

        private void OnDestroy()
        {
            PlayerAnimationComponent.SkinChanged.Remove(SkinChangedDelayed);
        }

        private void EnableParticles()
        {
            _particleSystem.enableEmission = true;
            _particleSystem.Play();
        }

        private void DisableParticles()
        {
            _particleSystem.enableEmission = false;
        }
    }
}
