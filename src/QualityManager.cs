/*
 * Picks a rendering quality level from the device's CPU and applies it to Unity's QualitySettings.
 * A persisted low-power switch either drops to LOW at 30 fps or restores the detected level at 60
 * fps. Initialize detects the level, stores it as the default and reapplies the saved switch.
 * ForceLevel is the one path that sets the level and raises QualityChanged.
 */
using System;
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;
using Opencoding.CommandHandlerSystem;

namespace Zalvevex
{
    public class QualityManager : Manager<QualityManager>
    {
        [Serializable]
        public struct Entry
        {
            public float cpuFrequency;
            public int cpuCount;
            public QualityLevel level;
        }
        public delegate void Handler(QualityLevel newLevel);

        public enum QualityLevel
        {
            NONE = 0,
            LOW = 1,
            MED = 2,
            HIGH = 3,
            ULTRA = 4
        }

        private const string logTag = "quality";
        public List<Entry> androidLevels;
        private const string LOW_QUAL_SAVE_KEY = "tbs.dolphydash.lowquality";

        public static bool IsLowQuality
        {
            get { return PersistentStorage.GetBool(LOW_QUAL_SAVE_KEY, false); }
            set { PersistentStorage.SetBool(LOW_QUAL_SAVE_KEY, value); }
        }

        protected override void Initialize()
        {
            // Screen.sleepTimeout is measured in seconds.
            Screen.sleepTimeout = 30;

            // After sorting by level, the last entry whose core count and frequency in MHz the
            // device meets is the highest level it qualifies for. For example, with LOW(2, 1000),
            // MED(4, 1500) and HIGH(8, 2000), a 6-core 1800 MHz device gets MED; if nothing
            // matches, the level is LOW.
            androidLevels.Sort((x, y) => x.level.CompareTo(y.level));
            int idx = androidLevels.FindLastIndex(e => e.cpuCount <= SystemInfo.processorCount && e.cpuFrequency <= SystemInfo.processorFrequency);
            _level = (idx < 0) ? QualityLevel.LOW : androidLevels[idx].level;
            _defaultFPS = 60;
            _defaultLevel = QualityManager.Level;

            // Reapplying the saved switch fires QualityChanged and schedules a frame rate change
            // even when low power is off.
            SetLowPower(IsLowQuality);
            Opencoding.CommandHandlerSystem.CommandHandlers.RegisterCommandHandlers(typeof(QualityManager));
        }

        private System.Collections.IEnumerator TargetFramerateRoutine(int target)
        {
            // The frame rate is set after a one-second delay. When calls overlap, each one applies
            // its own target, and the last to finish wins.
            yield return new WaitForSeconds(1f);
            Application.targetFrameRate = target;
        }

        public static event Handler QualityChanged = delegate {};
        public static QualityLevel Level { get { return Instance._level; } }
        private QualityLevel _level;
        private QualityLevel _defaultLevel;
        private int _defaultFPS;

        public static void ForceLevel(QualityLevel level)
        {
            Instance._level = level;
            Instance.HandleQualityChange(level);
            QualityChanged(level);
        }

        [CommandHandler]
        public static void SetLowPower(bool enable)
        {
            IsLowQuality = enable;
            if (enable)
            {
                ForceLevel(QualityLevel.LOW);
                Instance.StartCoroutine(Instance.TargetFramerateRoutine(30));
            }
                
            else
            {
                ForceLevel(Instance._defaultLevel);
                Instance.StartCoroutine(Instance.TargetFramerateRoutine(Instance._defaultFPS));
            }
        }

        public static bool HasLevel(QualityLevel level)
        {
            // Relies on the enum's numeric order: with the level at HIGH, HasLevel(MED) is true
            // and HasLevel(ULTRA) is false.
            return level <= Level;
        }

        public void HandleQualityChange(QualityLevel newLevel)
        {
            // Enum values are shifted down by one to match Unity's quality indices: LOW becomes 0,
            // ULTRA becomes 3, and NONE clamps to 0.
            QualitySettings.SetQualityLevel(Mathf.Clamp((int)newLevel - 1, 0, 4));
        }
    }
}
