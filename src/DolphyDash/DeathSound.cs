/*
 * Plays the attached AudioSource once each time the player dies, listening only while the
 * component is enabled.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class DeathSound : MonoBehaviour 
	{
		private AudioSource _audioSource;
        
		private void Awake() 
		{
			_audioSource = GetComponent<AudioSource>(); 
		}

		private void OnEnable() 
		{
			PlayerHealthComponent.Died.Add(PlaySound);
		}

		private void OnDisable() 
		{
			PlayerHealthComponent.Died.Remove(PlaySound);
		}

		private void PlaySound() 
		{
			_audioSource.Play();
		}
	}
}
