// Stand-in for DOTween's Tweener: a tween of one value from a start (taken when it starts) to an end.
using System;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;
        internal bool startGiven;

        internal Tweener(Object target, float duration) : base(target, duration)
        {
        }

        /// <summary>
        /// DOTween's ChangeStartValue also rewinds the tween and takes an optional new duration;
        /// this one only stores the start value.
        /// </summary>
        public Tweener ChangeStartValue(object newStartValue)
        {
            SetStart(newStartValue);
            startGiven = true;
            return this;
        }

        internal abstract void SetStart(object value);

        internal override void Startup()
        {
            startup();
        }

        internal override void Evaluate(float time, bool done)
        {
            int loop;
            float f;
            if (duration <= 0 || done)
            {
                loop = Math.Max(loops, 1) - 1;
                f = 1;
            }
            else
            {
                loop = (int)(time / duration);
                f = Math.Min((time - loop * duration) / duration, 1);
            }
            float k = EaseValue(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - f : f);
            apply(loopType == LoopType.Incremental ? k + loop : k);
        }
    }
}
