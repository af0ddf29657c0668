/*
 * Color helpers placed in the UnityEngine namespace: a straight-line distance between two colors
 * in RGBA space, and random colors.
 */
namespace UnityEngine
{
    static class ColorExtension {

        public static float Distance(Color color1, Color color2)
        {
            // Alpha counts like the other channels: opaque black against opaque white gives
            // sqrt(3), about 1.732, and transparent black against opaque white gives 2.
            Vector4 v0 = new Vector4(color1.r, color1.g, color1.b, color1.a);
            Vector4 v1 = new Vector4(color2.r, color2.g, color2.b, color2.a);
            return Vector4.Distance(v0, v1);
        }

        public static Color Random()
        {
            return new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
        }

        public static Color Random(float brightness)
        {
            // Multiplying a Color scales alpha as well, so the result's alpha equals brightness.
            return new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1) * brightness;
        }
    }
}
