// Stand-in for UnityEngine.Random: one generator, seeded from env GAME_SEED when set so a run can be repeated.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = NewGenerator();

        private static System.Random NewGenerator()
        {
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            return int.TryParse(seed, out int value) ? new System.Random(value) : new System.Random();
        }

        // A float in [0, 1], both ends included.
        public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

        // Max exclusive; when max <= min, min.
        public static int Range(int min, int max) { return max > min ? min + s_Random.Next(max - min) : min; }

        // Max inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
