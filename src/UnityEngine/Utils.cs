using UnityEngine;

namespace UnityEngine {
    internal static class Utils {
        /// <summary>
        /// Scale, then rotation, then world position.
        /// </summary>
        public static void FromMatrix4x4(this Transform transform, Matrix4x4 matrix) {
            transform.localScale = GetScale(matrix);
            transform.rotation = GetRotation(matrix);
            transform.position = GetPosition(matrix);
        }

        /// <summary>
        /// Assumes a pure rotation with trace &gt; -1. Scaled matrices give wrong results, and a
        /// 180 degree turn divides by zero.
        /// </summary>
        public static Quaternion GetRotation(this Matrix4x4 matrix) {
            float w = Mathf.Sqrt(1.0f + matrix.m00 + matrix.m11 + matrix.m22) / 2.0f;
            float w4 = (4.0f * w);
            float x = (matrix.m21 - matrix.m12) / w4;
            float y = (matrix.m02 - matrix.m20) / w4;
            float z = (matrix.m10 - matrix.m01) / w4;
            return new Quaternion(x, y, z, w);
        }

        public static Vector3 GetPosition(this Matrix4x4 matrix) {
            float x = matrix.m03;
            float y = matrix.m13;
            float z = matrix.m23;

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Scale taken as the length of each matrix row.
        /// </summary>
        public static Vector3 GetScale(this Matrix4x4 m) {
            var x = Mathf.Sqrt(m.m00 * m.m00 + m.m01 * m.m01 + m.m02 * m.m02);
            var y = Mathf.Sqrt(m.m10 * m.m10 + m.m11 * m.m11 + m.m12 * m.m12);
            var z = Mathf.Sqrt(m.m20 * m.m20 + m.m21 * m.m21 + m.m22 * m.m22);
            return new Vector3(x, y, z);
        }
    }
}
