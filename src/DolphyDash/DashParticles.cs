/*
 * Turns this object's particle emission on and off from global game events. Emission starts on a
 * head start or a dash and stops when the game ends, when the head start or dash ends, or when the
 * player dies. Handlers are added in OnEnable and removed in OnDisable, so a disabled object does
 * not react.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class DashParticles : MonoBehaviour
    {
        private ParticleSystem _particleSystem;
		
        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            // Cached once; the handlers below assume a ParticleSystem sits on this same object.
            _particleSystem = GetComponent<ParticleSystem>();
        }

        private void OnEnable()
        {
            DashManager.DashStarted.Add(EnableEmission);

            GameMaster.GameEnded.Add(DisableEmission);
            DashManager.HeadStartUsed.Add(EnableEmission);
            DashManager.HeadStartEnded.Add(DisableEmission);
            DashManager.DashStarted.Add(EnableEmission);
            DashManager.DashEnded.Add(DisableEmission);
            PlayerHealthComponent.Died.Add(DisableEmission);
        }

        private void OnDisable()
        {
            DashManager.DashStarted.Remove(EnableEmission);
            
            GameMaster.GameStarted.Remove(DisableEmission);
            GameMaster.GameEnded.Remove(DisableEmission);
            DashManager.HeadStartUsed.Remove(EnableEmission);
            DashManager.HeadStartEnded.Remove(DisableEmission);
            DashManager.DashStarted.Remove(EnableEmission);
            DashManager.DashEnded.Remove(DisableEmission);
            PlayerHealthComponent.Died.Remove(DisableEmission);
        }

        private void EnableEmission()
        {
            _particleSystem.enableEmission = true;
        }

        private void DisableEmission()
        {
            _particleSystem.enableEmission = false;
        }
    }
}
