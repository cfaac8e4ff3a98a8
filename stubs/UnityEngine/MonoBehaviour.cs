// Stand-in for Unity's MonoBehaviour (engine stand-in, no renderer): script lifecycle, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] bool m_OnEnableCalled;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public bool dead;
        }

        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, bool allowArg)
        {
            MethodInfo found;
            if (s_Methods.TryGetValue((type, name, allowArg), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (allowArg ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
            s_Methods[(type, name, allowArg)] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (Exception e)
            {
                Host.Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        internal void CallLifecycle(string method)
        {
            MethodInfo m = FindMethod(GetType(), method, false);
            if (m == null) return;
            IEnumerator routine = Call(this, m, null) as IEnumerator;
            if (routine != null && !destroyed) StartCoroutine(routine);
        }

        internal void ActivationChanged(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                CallLifecycle("Awake");
            }
            SyncEnabled();
            if (!active) Coroutine.StopAll(this);
        }

        internal void SyncEnabled()
        {
            bool want = awoken && enabled && !destroyed && gameObject.activeInHierarchy;
            if (want == m_OnEnableCalled) return;
            m_OnEnableCalled = want;
            CallLifecycle(want ? "OnEnable" : "OnDisable");
        }

        internal void Teardown(bool disable)
        {
            if (destroyed) return;
            if (disable && m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                CallLifecycle("OnDisable");
            }
            Coroutine.StopAll(this);
            CancelInvoke();
            if (awoken) CallLifecycle("OnDestroy");
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        /// <summary>
        /// A repeat rate of zero or less gives a one-shot call here, while Unity rejects such a
        /// rate with an error.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            s_Invokes.Add(new InvokeEntry { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        /// <summary>
        /// This overload is private here, while Unity's parameterless CancelInvoke is public.
        /// </summary>
        void CancelInvoke()
        {
            foreach (InvokeEntry e in s_Invokes) if (e.owner == (object)this) e.dead = true;
        }

        public void CancelInvoke(string methodName)
        {
            foreach (InvokeEntry e in s_Invokes) if (e.owner == (object)this && e.method == methodName) e.dead = true;
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.dead || e.owner.destroyed) { e.dead = true; continue; }
                if (Time.time < e.due) continue;
                if (e.repeat > 0f) e.due += e.repeat; else e.dead = true;
                MethodInfo m = FindMethod(e.owner.GetType(), e.method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m, null);
            }
            s_Invokes.RemoveAll(x => x.dead);
        }

        internal static void ClearInvokes() { s_Invokes.Clear(); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = FindMethod(GetType(), methodName, true);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Call(this, m, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, x => x.methodName == methodName); }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }
    }
}
