// Stand-in for Unity's Screen: a fixed landscape phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 320f;
    }
}
