// Stand-in for UnityEngine's Screen (Unity is not on this machine): a fixed portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }
}
