/*
 * Plays this object's particle system when a shark attack starts and stops it when a gold rush
 * ends; both subscriptions are made in Awake and removed in OnDestroy.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class SharknadoIndicator : MonoBehaviour
    {
        private ParticleSystem _particles;

        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            _particles = GetComponent<ParticleSystem>();
            
            SharknadoSpawner.SharkAttackStarted.Add(ParticlesPlay);
            GoldRushManager.GoldRushEnded.Add(ParticlesStop);
        }

        private void OnDestroy()
        {
            SharknadoSpawner.SharkAttackStarted.Remove(ParticlesPlay);
            GoldRushManager.GoldRushEnded.Remove(ParticlesStop);
        }

        private void ParticlesPlay()
        {
            _particles.Play();
        }

        private void ParticlesStop()
        {
            _particles.Stop();
        }
    }
}
