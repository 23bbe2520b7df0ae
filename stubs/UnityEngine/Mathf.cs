// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity 4): the float helpers the scripts use, and random floats and ints (setting Random.seed makes them repeatable).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * Clamp01(t);
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int seedValue;

        /// <summary>Setting the seed restarts the sequence (for repeatable runs).</summary>
        public static int seed
        {
            get { return seedValue; }
            set
            {
                seedValue = value;
                generator = new System.Random(value);
            }
        }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /// <summary>An int in [min, max).</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }
}
