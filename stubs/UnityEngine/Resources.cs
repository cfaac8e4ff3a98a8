// Stand-in for Unity's Resources (engine stand-in, no renderer): sounds load as blank placeholder clips.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(AudioClip)) return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
