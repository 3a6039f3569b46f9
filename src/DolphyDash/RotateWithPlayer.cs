/*
 * Each frame, sets the start rotation of new particles to the opposite of the player's Z rotation,
 * converted to radians: a player rotation of 90° gives -π/2.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class RotateWithPlayer : MonoBehaviour
    {
        private ParticleSystem.MainModule _mainParticles;

        // Use this for initialization
        void Awake()
        {
            _mainParticles = GetComponent<ParticleSystem>().main;
        }

        // Update is called once per frame
        void Update()
        {
            _mainParticles.startRotationZ = -PlayerMovementComponent.Instance.RotationZ * Mathf.PI / 180;
        }
    }
}
