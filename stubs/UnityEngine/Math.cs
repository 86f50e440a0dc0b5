// Stand-in for part of the Unity engine: Color, Bounds, Mathf, Random, LayerMask (with the
// host's layer-name table), Touch and KeyCode.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } }
        public Vector3 extents { get { return m_Extents; } }
        public Vector3 size { get { return m_Extents * 2f; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x
                && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        public override string ToString()
        {
            return string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents);
        }
    }

    public struct Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        /// <summary>
        /// Unity makes Deg2Rad and Rad2Deg public; here they are internal, so game code cannot
        /// reach them.
        /// </summary>
        internal const float Deg2Rad = (float)(Math.PI / 180.0);
        internal const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f) { return Math.Abs(f); }

        public static float Max(float a, float b) { return a > b ? a : b; }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static int Min(int a, int b) { return a < b ? a : b; }

        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

        // 1 for zero and positive values, -1 for negative ones.
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        public static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * Clamp01(t);
        }

        internal static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }
    }

    public sealed class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Generator = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Generator = new System.Random(value); }
        }

        // Both ends can come out.
        public static float Range(float min, float max)
        {
            float t = s_Generator.Next(0, 0x1000001) / (float)0x1000000;
            return min + (max - min) * t;
        }

        // max is excluded; with min > max the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
                return s_Generator.Next(min, max);
            if (min > max)
                return min - s_Generator.Next(0, min - max);
            return min;
        }
    }

    public struct LayerMask
    {
        private static readonly string[] s_LayerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water",
            null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        // -1 for a name that no layer has.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_LayerNames.Length; i++)
            {
                if (s_LayerNames[i] != null && s_LayerNames[i] == layerName)
                    return i;
            }
            return -1;
        }

        // For the host: names a layer (0..31), as the project's tag manager does in Unity.
        public static void SetLayerName(int layer, string name)
        {
            s_LayerNames[layer] = name;
        }
    }

    /// <summary>
    /// Only position is carried here; Unity's Touch also has fingerId, phase, deltaPosition,
    /// tapCount and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Only three keys are defined, with the same numbers Unity gives them; Unity's KeyCode lists
    /// every key, so others cannot be named here.
    /// </summary>
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
