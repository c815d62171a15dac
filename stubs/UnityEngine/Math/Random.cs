// Stand-in for UnityEngine.Random (Unity engine, not rebuilt here). Unseeded until InitState is called.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new();

        public static void InitState(int seed) => _rng = new System.Random(seed);

        /// <summary>0..1, both ends included.</summary>
        public static float value => (float)(_rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>min..max, both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>min..max-1; min when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : _rng.Next(minInclusive, maxExclusive);

        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = value * 2f * Mathf.PI;
                var r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
            }
        }
    }
}
