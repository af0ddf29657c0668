using UnityEngine;

namespace UnityEngine {
    internal static class Utils {
        /// <summary>
        /// Scale, then rotation (read with that scale taken out of the matrix), then world position.
        /// </summary>
        public static void FromMatrix4x4(this Transform transform, Matrix4x4 matrix) {
            transform.localScale = GetScale(matrix);
            transform.rotation = GetRotation(matrix * Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / transform.localScale.x, 1f / transform.localScale.y, 1f / transform.localScale.z)));
            transform.position = GetPosition(matrix);
        }

        /// <summary>
        /// Assumes a pure rotation. Scaled matrices give wrong results.
        /// </summary>
        public static Quaternion GetRotation(this Matrix4x4 matrix) {
            // Near a half turn w goes to zero, so the largest of x, y and z is read first instead.
            if (matrix.m00 + matrix.m11 + matrix.m22 <= 0f) {
                if (matrix.m00 >= matrix.m11 && matrix.m00 >= matrix.m22) {
                    float x4 = 2.0f * Mathf.Sqrt(1.0f + matrix.m00 - matrix.m11 - matrix.m22);
                    return new Quaternion(x4 / 4.0f, (matrix.m01 + matrix.m10) / x4, (matrix.m02 + matrix.m20) / x4, (matrix.m21 - matrix.m12) / x4);
                }
                if (matrix.m11 >= matrix.m22) {
                    float y4 = 2.0f * Mathf.Sqrt(1.0f - matrix.m00 + matrix.m11 - matrix.m22);
                    return new Quaternion((matrix.m01 + matrix.m10) / y4, y4 / 4.0f, (matrix.m12 + matrix.m21) / y4, (matrix.m02 - matrix.m20) / y4);
                }
                float z4 = 2.0f * Mathf.Sqrt(1.0f - matrix.m00 - matrix.m11 + matrix.m22);
                return new Quaternion((matrix.m02 + matrix.m20) / z4, (matrix.m12 + matrix.m21) / z4, z4 / 4.0f, (matrix.m10 - matrix.m01) / z4);
            }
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
        /// Scale taken as the length of each matrix column.
        /// </summary>
        public static Vector3 GetScale(this Matrix4x4 m) {
            var x = Mathf.Sqrt(m.m00 * m.m00 + m.m10 * m.m10 + m.m20 * m.m20);
            var y = Mathf.Sqrt(m.m01 * m.m01 + m.m11 * m.m11 + m.m21 * m.m21);
            var z = Mathf.Sqrt(m.m02 * m.m02 + m.m12 * m.m12 + m.m22 * m.m22);
            return new Vector3(x, y, z);
        }
    }
}
