/*
 * Plays a particle system by stepping it manually with unscaled frame time. It runs while Unity's
 * time scale is zero but halts whenever PauseManager reports a pause.
 */
using UnityEngine;

public class TimeScaleIndependentParticle : MonoBehaviour
{

    ParticleSystem _particles;

    bool _isPlaying;

    ParticleSystem[] _childParticles;

    float _speed;

    void Start()
    {
        _particles = GetComponent<ParticleSystem>();
        _childParticles = GetComponentsInChildren<ParticleSystem>();
    }

    public void Play(float aSpeed)
    {
        _speed = aSpeed;
        _particles.time = 0;
        _particles.Play();
        for (int i = 0; i < _childParticles.Length; i++)
        {
            _childParticles[i].time = 0;
        }
        _isPlaying = true;
    }


    void Update()
    {
        if (_isPlaying && !Zalvevex.Common.PauseManager.IsPaused)
        {
            // _speed scales each step; for example, 1.3 at 60 fps advances about 0.022 s per
            // frame.
            _particles.Simulate(_speed * Time.unscaledDeltaTime, true, false);
        }
    }

}
