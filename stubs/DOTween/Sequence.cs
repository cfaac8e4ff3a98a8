// Stand-in for DOTween's Sequence: tweens, intervals and callbacks placed on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        class Item
        {
            public Tween tween;
            public TweenCallback callback;
            public float at;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsertTime;

        internal Sequence() : base(null, 0)
        {
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastInsertTime, t);
        }

        Sequence Insert(float at, Tween t)
        {
            t.parent = this;
            lastInsertTime = at;
            duration = System.Math.Max(duration, at + t.FullDuration);
            items.Add(new Item { tween = t, at = at });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastInsertTime = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { callback = callback, at = duration });
            return this;
        }

        internal override void Evaluate(float time, bool done)
        {
            foreach (Item item in items.ToArray())
            {
                if (time < item.at) continue;
                if (item.callback != null)
                {
                    TweenCallback c = item.callback;
                    // Each callback fires once and is then dropped, so a looping or restarted
                    // sequence never calls it again, unlike DOTween.
                    item.callback = null;
                    c();
                }
                else if (item.tween != null && item.tween.active)
                {
                    item.tween.Step(time - item.at);
                }
            }
        }
    }
}
