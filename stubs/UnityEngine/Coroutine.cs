// Stand-in for Unity's Coroutine (engine stand-in, no renderer): a running routine and the scheduler that resumes it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Until }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Wait m_Wait;
        int m_Frame;
        float m_Until;
        Func<bool> m_Condition;
        readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null || owner.destroyed) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            co.Advance();
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Running) if (co.owner == (object)owner && match(co)) co.done = true;
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, x => true); }

        internal static void Clear() { s_Running.Clear(); }

        internal static void Resume(Wait phase)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (co.Ready(phase)) co.Advance();
            }
            s_Running.RemoveAll(x => x.done);
        }

        bool Ready(Wait phase)
        {
            switch (m_Wait)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount > m_Frame;
                case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > m_Frame && Time.time >= m_Until;
                case Wait.Until: return phase == Wait.Frame && m_Condition();
                default: return phase == m_Wait;
            }
        }

        void Advance()
        {
            while (!done)
            {
                if (m_Stack.Count == 0)
                {
                    done = true;
                    foreach (Coroutine w in m_Waiters)
                        if (!w.done && w.m_Wait == Wait.Until && w.m_Condition()) w.Advance();
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Host.Report(e);
                    return;
                }
                if (done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator) { m_Stack.Push((IEnumerator)current); continue; }
                SetWait(current);
                return;
            }
        }

        void SetWait(object y)
        {
            m_Frame = Time.frameCount;
            // Any other value waits one frame here, while Unity holds a routine on an
            // AsyncOperation until it finishes.
            m_Wait = Wait.Frame;
            if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.time + ((WaitForSeconds)y).seconds; }
            else if (y is WaitForFixedUpdate) m_Wait = Wait.Fixed;
            else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
            else if (y is Coroutine) { Coroutine c = (Coroutine)y; m_Wait = Wait.Until; m_Condition = () => c.done; c.m_Waiters.Add(this); }
            else if (y is WWW) { WWW w = (WWW)y; m_Wait = Wait.Until; m_Condition = () => w.isDone; }
        }
    }
}
