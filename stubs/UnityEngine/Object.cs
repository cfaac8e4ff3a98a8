// Stand-in for Unity's Object (engine stand-in, no renderer): identity, destruction, instantiation, lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] int m_Id = ++s_NextId;
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool dontDestroyOnLoad;

        struct PendingDestroy { public Object obj; public float due; }
        static readonly List<PendingDestroy> s_Pending = new List<PendingDestroy>();

        public string name
        {
            get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : m_Name; }
            set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
        }

        public int GetInstanceID() { return m_Id; }

        /// <summary>
        /// Only the short type name is shown here, while Unity's text uses the type's full name
        /// with its namespace.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        public override int GetHashCode() { return m_Id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            s_Pending.Add(new PendingDestroy { obj = obj, due = Time.time + t });
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null) go.DestroyTree();
            else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
            else if (c != null) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        internal static void RunPendingDestroys(bool all)
        {
            for (int i = 0; i < s_Pending.Count; i++)
            {
                PendingDestroy p = s_Pending[i];
                if (!all && p.due > Time.time) continue;
                s_Pending.RemoveAt(i--);
                DestroyImmediate(p.obj);
            }
        }

        internal static void ClearPending() { s_Pending.Clear(); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            // A child object marks its root here with no message, while Unity warns that
            // DontDestroyOnLoad works only for root objects.
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) result.Add(g);
                foreach (Component c in go.components)
                    if (c is T t) result.Add(t);
            }
            return result.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : original as GameObject;
            if (src == null)
            {
                // This is a field-by-field copy, so arrays, lists and other references are shared
                // with the original, whereas Unity's copy of an asset holds its own data.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Id = ++s_NextId;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = new List<GameObject>();
            GameObject root = CloneStructure(src, null, map, sources);
            root.name = src.name + "(Clone)";
            foreach (GameObject s in sources)
                foreach (Component c in s.components)
                    CopyFields(c, map[c], c.GetType(), map);
            if (parent != null) root.transform.SetParent(parent, placed);
            else if (!placed && src.transform.parent != null)
            {
                root.transform.localPosition = src.transform.position;
                root.transform.localRotation = src.transform.rotation;
                root.transform.localScale = src.transform.lossyScale;
            }
            if (placed)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            if (root.activeInHierarchy) root.ActivationChanged(true);
            return comp != null ? (Object)map[comp] : root;
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> sources)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            sources.Add(src);
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachSilently(copy);
                map[c] = copy;
            }
            if (parent != null) go.transform.SetParentRaw(parent);
            for (int i = 0; i < src.transform.childCount; i++)
                CloneStructure(src.transform.GetChild(i).gameObject, go.transform, map, sources);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> FieldsOf(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            // Every instance field not marked NonSerialized is collected, private ones included,
            // while Unity's Instantiate copies only the fields its serializer keeps, such as
            // public or SerializeField ones.
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

        static bool IsPlain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (!t.IsValueType || t.IsGenericType) return false;
            bool plain;
            if (s_Plain.TryGetValue(t, out plain)) return plain;
            s_Plain[t] = false;
            plain = true;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                plain &= IsPlain(f.FieldType);
            return s_Plain[t] = plain;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(type))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            Object o = v as Object;
            if (o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Type t = v.GetType();
            if (IsPlain(t) || v is Type) return v;
            if (v is Delegate) return null;
            if (map.TryGetValue(v, out mapped)) return mapped;
            Array arr = v as Array;
            if (arr != null && IsPlain(t.GetElementType())) return map[v] = arr.Clone();
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = copy;
                foreach (object e in src) copy.Add(CopyValue(e, map));
                return copy;
            }
            // Dictionaries and hash sets are copied here, though Unity's serializer does not keep
            // them, so a Unity copy does not receive their contents.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (DictionaryEntry e in (IDictionary)v) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>)) return map[v] = Activator.CreateInstance(t, v);
            bool own = t.Assembly == typeof(Object).Assembly;
            if (t.IsValueType && own)
            {
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, t, map);
                return box;
            }
            if (!t.IsValueType && t.IsSerializable && own)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, t, map);
                return copy;
            }
            return v;
        }
    }
}
