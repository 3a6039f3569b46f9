/*
 * Plays splash particles and sound while the player is near the water surface. On each position
 * change, a height within 1 unit of zero sets the volume from the height and turns emission on,
 * while leaving that band fades the volume toward zero and turns emission off. While splashing,
 * the particles move to a wave height computed from the water's wave parameters and are scaled by
 * the player's height.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class WaterSplashes : MonoBehaviour
    {
        private AudioSource _audioSource;
        private ParticleSystem _particleSystem;
        private Transform _particleTransform;
        private bool _isSplashing;
		
        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            _audioSource = GetComponentInChildren<AudioSource>();
            _particleSystem = GetComponentInChildren<ParticleSystem>(true);
            _particleTransform = _particleSystem.transform;
        }

        private void OnEnable()
        {
            PlayerHealthComponent.Died.Add(DisableEmission);
            PlayerMovementComponent.PositionChanged.Add(PositionChanged);
        }

        private void OnDisable()
        {
            PlayerHealthComponent.Died.Remove(DisableEmission);
            PlayerMovementComponent.PositionChanged.Remove(PositionChanged);
        }

        private void PositionChanged(Vector3 newPosition)
        {
            if (Mathf.Abs(newPosition.y) < 1f)
            {
                // Linear in height: y = −1 gives 0, y = 0 gives 0.5, and y = 0.8 gives 0.9.
                _audioSource.volume = (newPosition.y / 2f) + 0.5f;
                
                // Emission changes only on entering or leaving the band, not on every call.
                if (!_isSplashing)
                {
					SetEmission(true);
                    _isSplashing = true;
                }
            }
            else
            {
                // Eases toward silence call by call, removing 4·deltaTime of the remaining volume
                // each time.
                _audioSource.volume = Mathf.Lerp(_audioSource.volume, 0f , 4f * Time.deltaTime);
                
                if (_isSplashing)
                {
					SetEmission(false);
                    _isSplashing = false;
                }
            }

            if (_isSplashing)
            {
                UpdateSplashesPosition(newPosition);
            }
        }

        private void UpdateSplashesPosition(Vector3 newPosition)
        {
            var tmpWavesMask = new Vector4(1f, 0f, 2f, 1f);
            // Per-component wave phase is x times the mask (1, 0, 2, 1) times wavesLength, plus
            // time times wavesSpeed; the zero makes the second wave depend on time alone.
            var tmpOffsets = Vector4.Scale(newPosition.x * tmpWavesMask, WaterManager.wavesLength) + WaterManager.WaterTime * WaterManager.wavesSpeed; 

            // Height is the strength-weighted sum of the four sines, scaled by 0.25 and lowered by
            // 0.5; x is shifted by 1.2·y + 0.9 from the player.
            var tmpPosition = new Vector3(newPosition.x + 1.2f * newPosition.y + 0.9f, Vector4.Dot(new Vector4(Mathf.Sin(tmpOffsets.x), Mathf.Sin(tmpOffsets.y), Mathf.Sin(tmpOffsets.z), Mathf.Sin(tmpOffsets.w)), WaterManager.wavesStrength) * 0.25f - 0.5f, 0f);
            _particleTransform.position = tmpPosition;

            // Scale y + 1.5 ranges from 0.5 to 2.5 across the splash band.
            var tmpParticleScale = (newPosition.y + 1.5f);
            _particleTransform.localScale = new Vector3(tmpParticleScale, tmpParticleScale, tmpParticleScale);
        }
        
        private void EnableEmission()
        {
            SetEmission(true);
        }

        private void SetEmission(bool value)
        {
            var emission = _particleSystem.emission;
            emission.enabled = value;
        }

        private void DisableEmission()
        {
            SetEmission(false);
        }
    }
}
