/*
 * Turns emission on for every particle system under this object when a gold rush starts, and off
 * when it ends or when the game ends.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class GoldRushParticles : MonoBehaviour
    {
        private ParticleSystem[] particleSystems;

        // Use this for initialization
        void Start()
        {
            // The systems are collected once and include one on this object; systems added later
            // are not switched.
            particleSystems = GetComponentsInChildren<ParticleSystem>();
            GoldRushManager.GoldRushStarted.Add(GoldRushStarted);
            GoldRushManager.GoldRushEnded.Add(GoldRushEnded);

            // The game-end signal reuses the same handler, so emission also stops when a game
            // ends.
            GameMaster.GameEnded.Add(GoldRushEnded);
        }

        void GoldRushStarted()
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                var emission = particleSystems[i].emission;
                emission.enabled = true;
            }
        }

        void GoldRushEnded()
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                var emission = particleSystems[i].emission;
                emission.enabled = false;
            }
        }
    }
}
