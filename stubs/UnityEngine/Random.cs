// Stand-in for Unity's Random: one shared System.Random, seeded from env RANDOM_SEED when set.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = Create();

        static System.Random Create()
        {
            string s = Environment.GetEnvironmentVariable("RANDOM_SEED");
            if (string.IsNullOrWhiteSpace(s)) return new System.Random();
            return new System.Random(int.TryParse(s.Trim(), out int n) ? n : StableHash(s.Trim()));
        }

        static int StableHash(string s) { int h = 17; foreach (char c in s) h = h * 31 + c; return h; }

        public static void InitState(int seed) => rng = new System.Random(seed);

        // max exclusive; returns min when the range is empty.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        // max inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>
        /// NextDouble gives values in [0, 1), so this never returns 1 and Range(float) never
        /// returns max; Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Gauss(), Gauss(), Gauss()); while (v.sqrMagnitude < 1e-8f);
                return v.normalized;
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(rng.NextDouble(), 1.0 / 3.0);
        public static Vector2 insideUnitCircle
        {
            get { double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); }
        }

        static float Gauss() => (float)(Math.Sqrt(-2.0 * Math.Log(1.0 - rng.NextDouble())) * Math.Cos(2 * Math.PI * rng.NextDouble()));
    }
}
