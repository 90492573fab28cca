// Stand-in for UnityEngine.Random: Range(int, int) excludes max, Range(float, float) includes both ends.
namespace UnityEngine
{
    /// <summary>
    /// Every call draws from one shared System.Random. NextDouble stays below 1, so value never
    /// returns 1 and Range(float, float) never returns max, unlike Unity's inclusive value.
    /// </summary>
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static float value { get { return (float)rng.NextDouble(); } }

        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return min + rng.Next(max - min);
            }
            return max < min ? min - rng.Next(min - max) : min;
        }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
    }
}
