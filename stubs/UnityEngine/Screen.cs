// Stand-in for the engine: the screen size in pixels, set by the host (portrait 720 x 1280 by default).
namespace UnityEngine
{
    public static class Screen
    {
        internal static int s_Width = 720;
        internal static int s_Height = 1280;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }
    }
}
