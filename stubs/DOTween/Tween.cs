// Stand-in for DOTween's Tween: timing, loops, eases and completion shared by tweeners and sequences.
using System;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal int createdFrame;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, active = true, started;
        internal TweenCallback onComplete;
        internal Sequence parent;

        internal Tween(Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            createdFrame = Time.frameCount;
            DOTweenComponent.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Evaluate(float time, bool done);

        internal bool Step(float time)
        {
            if ((object)target != null && target == null)
            {
                active = false;
                return false;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            bool done = loops >= 0 && time >= FullDuration;
            Evaluate(done ? FullDuration : time, done);
            if (done)
            {
                active = false;
                if (onComplete != null) onComplete();
            }
            return done;
        }

        internal static float EaseValue(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case Ease.OutBack: return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
                // Any ease without its own case here, InOutQuad and the Elastic and Bounce eases
                // among them, is computed as OutQuad in this stub, whereas DOTween gives each Ease
                // value its own curve.
                default: return -t * (t - 2);
            }
        }
    }
}
