// Stand-in for the engine: a 4D vector of floats.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector4, no arithmetic or == operators exist here.
    /// </summary>
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static float Distance(Vector4 a, Vector4 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z, dw = a.w - b.w;
            return (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz + dw * dw);
        }
    }
}
