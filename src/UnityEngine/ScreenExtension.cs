/*
 * Reduces a screen resolution to a small whole-number aspect ratio by scaling its shorter side to
 * 720, rounding the longer side to tens, and dividing both by their common divisor.
 */
namespace UnityEngine
{
    static class ScreenExtension {

        public struct AspectRatio
        {
            int width;
            int height;
            float aspect;

            /// <summary>
            /// Private, so instances come only from CalculateFromResoultion; aspect is stored as
            /// width over height.
            /// </summary>
            AspectRatio(int width, int height)
            {
                this.width = width;
                this.height = height;
                aspect = (float)width / height;
            }

            public int Width { get { return width; } }
            public int Height { get { return height; } }
            public float Aspect { get { return aspect; } }

            public static AspectRatio CalculateFromResoultion(int width, int height)
            {
                int baseWidth = 720;
                // The longer side scaled to a 720 shorter side and rounded to tens; 1080x1920 gives
                // 1280, GCD 80, so the result is 9:16, and 1920x1080 gives 16:9.
                bool landscape = width > height;
                // Rounding to tens snaps screens to a nearby simple ratio: 1080x2340 scales to
                // 1560, GCD with 720 is 120, giving 6:13. Equal sides are not landscape and give
                // 1:1.
                int scaledHeight = MathfExtension.Round1(Mathf.RoundToInt(landscape ? (float)width / height * baseWidth : (float)height / width * baseWidth), 1);
                float divisor = MathfExtension.GCD(baseWidth, scaledHeight);
                if (landscape)
                    return new AspectRatio((int)(scaledHeight / divisor), (int)(baseWidth / divisor));
                return new AspectRatio((int)(baseWidth / divisor), (int)(scaledHeight / divisor));
            }
        }
    }
}
