// Stand-in for the Unity engine: Resources, serving what the host registered.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // Host side: makes obj loadable under path.
        public static void Register(string path, Object obj)
        {
            registered[path] = obj;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object obj;
            registered.TryGetValue(path, out obj);
            return obj as T;
        }
    }
}
