// Stand-in for Unity's Resources (engine stand-in, no renderer): sounds load as blank placeholder clips; a view shipped
// as Resources/<path>.json (embedded from src/Resources) loads as a prefab, a GameObject tree kept out of the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            if (type == typeof(AudioClip)) return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
            // Any other type yields null here, though Unity's Resources.Load also returns
            // textures, materials and other asset types.
            if (type != typeof(Object) && type != typeof(GameObject)) return null;
            GameObject prefab;
            if (!s_Prefabs.TryGetValue(path, out prefab))
            {
                Assembly asm = typeof(Resources).Assembly;
                foreach (string n in asm.GetManifestResourceNames())
                    if (n.Replace('\\', '/') == "Resources/" + path + ".json")
                        using (Stream s = asm.GetManifestResourceStream(n))
                            prefab = LoadPrefab(JsonDocument.Parse(s).RootElement);
                s_Prefabs[path] = prefab;
            }
            return prefab;
        }

        // The file: a list of objects { "name", "parent", "active", "position", "components": { type: { field: value } } },
        // "@name" naming another; the first is the prefab returned, others without a parent are prefabs its fields name.
        static GameObject LoadPrefab(JsonElement file)
        {
            Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            foreach (JsonElement e in file.EnumerateArray())
            {
                GameObject go = new GameObject(e.GetProperty("name").GetString());
                GameObject.all.Remove(go);
                objects[go.name] = go;
                JsonElement v;
                if (e.TryGetProperty("parent", out v)) go.transform.SetParentRaw(objects[v.GetString()].transform);
                if (e.TryGetProperty("active", out v)) go.SetActiveSilently(v.GetBoolean());
                if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), objects);
                if (e.TryGetProperty("components", out v))
                    foreach (JsonProperty c in v.EnumerateObject())
                    {
                        Type t = typeof(Resources).Assembly.GetType(c.Name) ?? typeof(Resources).Assembly.GetType("UnityEngine." + c.Name);
                        go.AttachSilently((Component)Activator.CreateInstance(t, true));
                    }
            }
            foreach (JsonElement e in file.EnumerateArray())
            {
                JsonElement v;
                if (!e.TryGetProperty("components", out v)) continue;
                GameObject go = objects[e.GetProperty("name").GetString()];
                int i = 1;
                foreach (JsonProperty c in v.EnumerateObject())
                {
                    Component comp = go.components[i++];
                    foreach (JsonProperty f in c.Value.EnumerateObject())
                    {
                        FieldInfo field = comp.GetType().GetField(f.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        field.SetValue(comp, Value(f.Value, field.FieldType, objects));
                    }
                }
            }
            foreach (JsonElement e in file.EnumerateArray())
                return objects[e.GetProperty("name").GetString()];
            return null;
        }

        static object Value(JsonElement v, Type type, Dictionary<string, GameObject> objects)
        {
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@"))
            {
                GameObject go = objects[v.GetString().Substring(1)];
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            if (type.IsEnum) return Enum.Parse(type, v.GetString());
            if (v.ValueKind == JsonValueKind.Array)
            {
                object box = Activator.CreateInstance(type);
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement n in v.EnumerateArray())
                {
                    FieldInfo f = fields[i++];
                    f.SetValue(box, Convert.ChangeType(n.GetDouble(), f.FieldType));
                }
                return box;
            }
            if (v.ValueKind == JsonValueKind.Number) return Convert.ChangeType(v.GetDouble(), type);
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return v.GetBoolean();
            return v.GetString();
        }

        /// <summary>
        /// Does nothing and returns no AsyncOperation, unlike Unity, which unloads unreferenced
        /// assets and returns one.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
