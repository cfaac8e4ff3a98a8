// Stand-in for the contact bookkeeping inside Unity's physics: overlapping collider pairs and their Enter/Stay/Exit messages,
// and plain contacts: a moving body is put out of a solid collider along the axis of least overlap of their boxes; two moving
// bodies share the way out by their masses and meet in an inelastic push.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class PhysicsContacts
    {
        internal struct Shape
        {
            public readonly Component collider, body;
            public readonly bool dynamic, trigger;
            public readonly float mass;
            public readonly Bounds box;
            public readonly Func<Bounds> world;
            public readonly Func<object> collision;
            public readonly Func<Vector3> velocity;
            public readonly Action<Vector3, Vector3> push;

            // push: moved by the first vector, its velocity changed by the second.
            public Shape(Component collider, Component body, bool dynamic, bool trigger, float mass, Func<Bounds> world, Func<object> collision,
                Func<Vector3> velocity, Action<Vector3, Vector3> push)
            {
                this.collider = collider;
                this.body = body;
                this.dynamic = dynamic;
                this.trigger = trigger;
                this.mass = mass;
                this.box = world();
                this.world = world;
                this.collision = collision;
                this.velocity = velocity;
                this.push = push;
            }
        }

        private sealed class Pair
        {
            public Shape a, b;
            public bool trigger, seen;
        }

        private readonly Dictionary<long, Pair> m_Pairs = new Dictionary<long, Pair>();
        private readonly string m_Suffix;
        private readonly int m_Dims;
        private readonly bool m_ExitOnDisable;

        public PhysicsContacts(string suffix, int dims, bool exitOnDisable)
        {
            m_Suffix = suffix;
            m_Dims = dims;
            m_ExitOnDisable = exitOnDisable;
        }

        public void Step(List<Shape> shapes)
        {
            List<KeyValuePair<string, Pair>> events = new List<KeyValuePair<string, Pair>>();
            HashSet<Component> live = new HashSet<Component>();
            foreach (Shape s in shapes)
                live.Add(s.collider);
            foreach (Pair p in m_Pairs.Values)
                p.seen = false;

            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    bool trigger = a.trigger || b.trigger;
                    if ((a.body == null && b.body == null) || (a.body != null && ReferenceEquals(a.body, b.body)))
                        continue;
                    if ((!trigger && !a.dynamic && !b.dynamic) || !Overlap(a.box, b.box))
                        continue;
                    if (!trigger)
                        Separate(a, b);
                    if (a.collider.GetInstanceID() > b.collider.GetInstanceID())
                    {
                        Shape t = a; a = b; b = t;
                    }
                    long key = ((long)a.collider.GetInstanceID() << 32) | (uint)b.collider.GetInstanceID();
                    Pair p;
                    bool known = m_Pairs.TryGetValue(key, out p);
                    if (!known)
                        m_Pairs[key] = p = new Pair { trigger = trigger };
                    p.a = a;
                    p.b = b;
                    p.seen = true;
                    events.Add(new KeyValuePair<string, Pair>(known ? "Stay" : "Enter", p));
                }
            }

            foreach (KeyValuePair<long, Pair> kv in new List<KeyValuePair<long, Pair>>(m_Pairs))
            {
                Pair p = kv.Value;
                if (p.seen)
                    continue;
                m_Pairs.Remove(kv.Key);
                bool gone = !p.a.collider || !p.b.collider;
                bool disabled = !live.Contains(p.a.collider) || !live.Contains(p.b.collider);
                if (!gone && (m_ExitOnDisable || !disabled))
                    events.Add(new KeyValuePair<string, Pair>("Exit", p));
            }

            foreach (KeyValuePair<string, Pair> e in events)
            {
                string message = (e.Value.trigger ? "OnTrigger" : "OnCollision") + e.Key + m_Suffix;
                Send(message, e.Value, e.Value.a, e.Value.b);
                Send(message, e.Value, e.Value.b, e.Value.a);
            }
        }

        private bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y
                && (m_Dims == 2 || (amin.z <= bmax.z && bmin.z <= amax.z));
        }

        // Boxes as they are now (an earlier pair may have moved a body). The way out is the shortest one, y first on a tie.
        // Two dynamic bodies share it by their masses (the lighter moves the more) and, if they close in along it, both take
        // their common velocity along it; a dynamic body against any other collider goes all the way and stops along it.
        private void Separate(Shape a, Shape b)
        {
            Bounds p = a.world(), q = b.world();
            Vector3 up = q.max - p.min, down = p.max - q.min, push = Vector3.zero;
            float least = float.PositiveInfinity;
            Vector3[] axes = { Vector3.up, Vector3.right, Vector3.forward };
            for (int i = 0; i < m_Dims; i++)
            {
                float u = Vector3.Dot(up, axes[i]), d = Vector3.Dot(down, axes[i]);
                if (u <= 0f || d <= 0f)
                    return;
                if (Mathf.Min(u, d) < least)
                {
                    least = Mathf.Min(u, d);
                    push = axes[i] * (u <= d ? u : -d);
                }
            }
            float share = !b.dynamic ? 1f : !a.dynamic ? 0f : b.mass / (a.mass + b.mass);
            Vector3 n = push.normalized;
            float va = a.dynamic ? Vector3.Dot(a.velocity(), n) : 0f, vb = b.dynamic ? Vector3.Dot(b.velocity(), n) : 0f;
            float common = va * (1f - share) + vb * share;
            bool closing = va < vb;
            if (a.dynamic)
                a.push(push * share, closing ? n * (common - va) : Vector3.zero);
            if (b.dynamic)
                b.push(push * (share - 1f), closing ? n * (common - vb) : Vector3.zero);
        }

        private static void Send(string message, Pair p, Shape self, Shape other)
        {
            if (!self.collider || !other.collider)
                return;
            object arg = p.trigger ? other.collider : other.collision();
            GameObject go = self.collider.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (self.body && self.body.gameObject != go)
                self.body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
