/*
 * On enable, sets the particle system's start lifetime and emission rate by interpolating between
 * the min and max fields according to QualityManager.Level.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Zalvevex.Common;

namespace Zalvevex
{
public class ScaleEmissionToQuality : MonoBehaviour
{
    public float minQualityEmission;
    public float maxQualityEmission;
    public float minQualityLifetime;
    public float maxQualityLifetime;

    public void OnEnable()
    {
        int qualityLevel = (int)QualityManager.Level;
        ParticleSystem ps = this.GetComponent<ParticleSystem>();
        // t = clamp((level - 1) / 3): level 1 gives 0, level 2 gives one third, and level 4 or
        // above gives 1.
        ps.startLifetime = Mathf.Lerp(minQualityLifetime, maxQualityLifetime, Mathf.Clamp((qualityLevel - 1) / 3f, 0, 1));
        ParticleSystem.EmissionModule em = ps.emission;
        em.rateOverTime = Mathf.Lerp(minQualityEmission, maxQualityEmission, Mathf.Clamp((qualityLevel - 1) / 3f, 0, 1));   
    }
}
}
