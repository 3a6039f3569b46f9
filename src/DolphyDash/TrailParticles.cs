/*
 * Controls every trail particle system through four static events, so SetEnabled and SetPaused
 * reach all live instances at once. Each instance subscribes in Awake, also hooks game start and
 * end, and unsubscribes in OnDestroy. Enabling only toggles emission and lets existing particles
 * finish, while pausing freezes or resumes the whole simulation.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class TrailParticles : Common.Base
    {
        #region Static methods

        private static Common.BetterEvent Enable = new Common.BetterEvent(10);
        private static Common.BetterEvent Disable = new Common.BetterEvent(10);
        private static Common.BetterEvent Pause = new Common.BetterEvent(10);
        private static Common.BetterEvent Resume = new Common.BetterEvent(10);

        public static void SetEnabled(bool enabled)
        {
            if (enabled)
            {
                Enable.Invoke();
            }
            else
            {
                Disable.Invoke();
            }
        }

        public static void SetPaused(bool newPaused)
        {
            if (newPaused)
            {
                Pause.Invoke();
            }
            else
            {
                Resume.Invoke();
            }
        }

        #endregion

        private ParticleSystem _particleSystem;

        protected override void Awake()
        {
            base.Awake();

            Enable.Add(EnableInternal);
            Disable.Add(DisableInternal);
            Pause.Add(PauseInternal);
            Resume.Add(ResumeInternal);

            GameMaster.GameStarted.Add(GameStarted);
            // Game end reuses DisableInternal directly, so ending a game stops emission but does
            // not pause the system.
            GameMaster.GameEnded.Add(DisableInternal);

            _particleSystem = GetComponent<ParticleSystem>();
            // Starts with emission off. GameStarted turns emission on and resumes playback, which
            // undoes any pause left over from a previous run.
            DisableInternal();
        }

        void OnDestroy()
        {
            Pause.Remove(PauseInternal);
            Resume.Remove(ResumeInternal);
            Enable.Remove(EnableInternal);
            Disable.Remove(DisableInternal);

            GameMaster.GameStarted.Remove(GameStarted);
            GameMaster.GameEnded.Remove(DisableInternal);
        }
        private void GameStarted()
        {
            EnableInternal();
            ResumeInternal();
        }

        private void DisableInternal()
        {
            // Particles already emitted keep moving after this; only new emission stops.
            _particleSystem.enableEmission = false;
        }


        private void EnableInternal()
        {
            _particleSystem.enableEmission = true;
        }

        private void PauseInternal()
        {
            _particleSystem.Pause();
        }

        private void ResumeInternal()
        {
            _particleSystem.Play();
        }
    }
}
