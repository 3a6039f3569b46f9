/*
 * Emits bubbles from the surface of the player's skinned mesh. The shape is bound on Awake and
 * bound again after a delay whenever the skin changes. Emission stops when a jump starts or the
 * player dies, and resumes when the jump ends. These subscriptions exist only while the component
 * is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class BubbleParticles : MonoBehaviour
	{
		private ParticleSystem _particleSystem;
		
		private void Awake()
		{
			_particleSystem = GetComponent<ParticleSystem>();
			SkinChanged();
		}

		private void SkinChangedDelayed()
		{
			// The rebind is delayed so that it runs after the new skin is in place, not while the
			// skin is being swapped.
			Timer.InvokeDelayed(1, SkinChanged);
		}

		private void SkinChanged()
		{
			var shape = _particleSystem.shape;
			shape.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
			// The search starts from the parent, so sibling objects are included, and the first
			// SkinnedMeshRenderer found is used.
			shape.skinnedMeshRenderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>();
		}

		private void OnEnable()
		{
			PlayerAnimationComponent.SkinChanged.Add(SkinChangedDelayed);
			PlayerMovementComponent.JumpStarted.Add(DisableParticles);
			PlayerMovementComponent.JumpEnded.Add(EnableParticles);
			PlayerHealthComponent.Died.Add(DisableParticles);
		}

		private void OnDisable()
		{
			PlayerAnimationComponent.SkinChanged.Remove(SkinChangedDelayed);
			PlayerMovementComponent.JumpStarted.Remove(DisableParticles);
			PlayerMovementComponent.JumpEnded.Remove(EnableParticles);
			PlayerHealthComponent.Died.Remove(DisableParticles);
		}

		private void EnableParticles()
		{
			_particleSystem.enableEmission = true;
			// Play is called as well, because enabling emission alone does not restart a system
			// that has stopped.
			_particleSystem.Play();
		}

		private void DisableParticles()
		{
			// Bubbles already emitted live out their lifetime; only new emission stops.
			_particleSystem.enableEmission = false;
		}
	}
}
