/*
 * Holds a global pause flag, freezes or restores Unity's time scale to match, and notifies
 * StatusChanged subscribers after both are set.
 */
using System;

namespace Zalvevex.Common
{
    public class PauseManager : Manager<PauseManager>
    {
        public static event Action<bool> StatusChanged = delegate {};

        public static bool IsPaused { get; protected set; }

        public static void SetPause(bool isPaused)
        {
            IsPaused = isPaused;
            UnityEngine.Time.timeScale = isPaused ? 0 : 1;

            StatusChanged(isPaused);
        }
    }
}
