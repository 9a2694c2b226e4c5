// Stand-in for UnityEngine's Resources (Unity is not on this machine): returns what the host
// registered under a path (Host.RegisterResource), or null.
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}
