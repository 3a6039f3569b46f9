/*
 * Records each particle system's burst setup on Awake so that ScaleBurst can rescale its counts
 * later.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleScalledBurst : MonoBehaviour
{
	private List<ParticleSystem> _particleSystems = new List<ParticleSystem>();
	private List<ParticleSystem.Burst[]> _bursts = new List<ParticleSystem.Burst[]>();

	private void Awake()
	{
		_particleSystems.AddRange(GetComponentsInChildren<ParticleSystem>());
		_particleSystems.Add(GetComponent<ParticleSystem>());
		foreach (var ps in _particleSystems)
		{
			var bursts = new ParticleSystem.Burst[ps.emission.burstCount];
			ps.emission.GetBursts(bursts);
			_bursts.Add(bursts);
		}
	}

	public void ScaleBurst(float scale)
	{
		for (int i = 0; i < _particleSystems.Count; i++)
		{
			var newBursts = new ParticleSystem.Burst[_bursts[i].Length];
			for (int j = 0; j < _bursts[i].Length; j++)
			{
				newBursts[j] = _bursts[i][j];
				// Scales from the stored original bursts, so repeated calls don't compound. The
				// short cast truncates, so 1.5 × 5 gives 7.
				newBursts[j].minCount = (short)(scale * _bursts[i][j].minCount);
				newBursts[j].maxCount = (short)(scale * _bursts[i][j].maxCount);
			}

			_particleSystems[i].emission.SetBursts(newBursts);
		}
	}
}
