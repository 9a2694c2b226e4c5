// Stand-in for UnityEngine's Debug (Unity is not on this machine): log lines go to Host.Print
// with the prefix "[log] ".
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print("[log] " + message);
        }
    }
}
