// Stand-in for the UnbiasedTime helper (a clock that resists device clock changes): a MonoBehaviour
// singleton that makes its own GameObject when none exists. Now() is the device clock: the time the program
// started plus the real time the frames have run since (frames stand for real time here, so a `wait` moves it).
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    private static UnbiasedTime s_Instance;

    private static readonly DateTime s_Started = DateTime.Now;

    public static UnbiasedTime Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<UnbiasedTime>();
                if (s_Instance == null)
                {
                    var go = new GameObject("UnbiasedTimeSingleton");
                    s_Instance = go.AddComponent<UnbiasedTime>();
                    DontDestroyOnLoad(go);
                }
            }
            return s_Instance;
        }
    }

    public DateTime Now()
    {
        return s_Started.AddSeconds(Time.realtimeSinceStartup);
    }
}
