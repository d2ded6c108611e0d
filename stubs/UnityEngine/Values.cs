// Stand-in for UnityEngine's value types (Unity's engine, which does not run here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    [Serializable]
    public struct Vector2
    {
        /// <summary>
        /// Holds only its fields, without the operators and helpers of Unity's Vector2.
        /// </summary>
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }
}
