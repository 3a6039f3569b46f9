/*
 * Sets an AudioSource from a perceived loudness (0..1) rather than a raw amplitude: heard loudness
 * grows with about the 0.67th power of sound pressure (Stevens' power law), so the amplitude is the
 * loudness to the power 1/0.67.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public static class Loudness
	{
		private const float Exponent = 1f / 0.67f;

		public static void SetLoudness(AudioSource source, float volume)
		{
			source.volume = Mathf.Pow(Mathf.Clamp(volume, 0f, 1f), Exponent);
		}
	}
}
