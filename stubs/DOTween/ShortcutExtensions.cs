// Stand-in for DOTween's ShortcutExtensions: the DO... tweens on Transform and SpriteRenderer.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.position, v => { Vector3 p = target.position; p.x = v.x; target.position = p; }, new Vector3(endValue, 0, 0), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, unlike DOTween, which rounds the tweened
            // value to whole numbers when it is true.
            return Vec(target, () => target.position, v => { Vector3 p = target.position; p.y = v.y; target.position = p; }, new Vector3(0, endValue, 0), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localPosition, v => { Vector3 p = target.localPosition; p.x = v.x; target.localPosition = p; }, new Vector3(endValue, 0, 0), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localPosition, v => { Vector3 p = target.localPosition; p.y = v.y; target.localPosition = p; }, new Vector3(0, endValue, 0), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rot(target, () => target.eulerAngles, q => target.rotation = q, endValue, duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rot(target, () => target.localEulerAngles, q => target.localRotation = q, endValue, duration);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            var t = new TweenerCore<Quaternion, Quaternion, NoOptions>(target, duration);
            t.endValue = endValue;
            t.startup = () => { if (!t.startGiven) t.startValue = target.localRotation; };
            t.apply = k => target.localRotation = Slerp(t.startValue, t.endValue, k);
            return t;
        }

        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(target, () => target.position, v => target.position = v, path, duration);
        }

        public static TweenerCore<Vector3, Vector3[], PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(target, () => target.localPosition, v => target.localPosition = v, path, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(target, duration);
            t.endValue = endValue;
            t.startup = () =>
            {
                if (!t.startGiven) t.startValue = target.color;
                Color s = t.startValue, e = t.endValue;
                t.changeValue = t.isRelative ? e : new Color(e.r - s.r, e.g - s.g, e.b - s.b, e.a - s.a);
            };
            t.apply = k =>
            {
                Color s = t.startValue, c = t.changeValue;
                target.color = new Color(s.r + c.r * k, s.g + c.g * k, s.b + c.b * k, s.a + c.a * k);
            };
            return t;
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration);
            t.endValue = endValue;
            t.startup = () =>
            {
                if (!t.startGiven) t.startValue = get();
                t.changeValue = t.isRelative ? t.endValue : t.endValue - t.startValue;
            };
            t.apply = k => set(t.startValue + t.changeValue * k);
            return t;
        }

        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rot(Object target, Func<Vector3> get, Action<Quaternion> set, Vector3 endValue, float duration)
        {
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration);
            t.endValue = endValue;
            t.startup = () =>
            {
                if (!t.startGiven) t.startValue = get();
                Vector3 c = t.endValue - t.startValue;
                t.changeValue = t.isRelative ? t.endValue : new Vector3(Shortest(c.x), Shortest(c.y), Shortest(c.z));
            };
            t.apply = k => set(Quaternion.Euler(t.startValue + t.changeValue * k));
            return t;
        }

        static TweenerCore<Vector3, Vector3[], PathOptions> Path(Object target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration)
        {
            var t = new TweenerCore<Vector3, Vector3[], PathOptions>(target, duration);
            t.endValue = path;
            t.startup = () =>
            {
                t.startValue = new Vector3[path.Length + 1];
                t.startValue[0] = get();
                Array.Copy(path, 0, t.startValue, 1, path.Length);
            };
            t.apply = k => set(PointOnPath(t.startValue, k));
            return t;
        }

        static Vector3 PointOnPath(Vector3[] points, float k)
        {
            float total = 0;
            for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
            float left = total * Math.Clamp(k, 0, 1);
            for (int i = 1; i < points.Length; i++)
            {
                float seg = Vector3.Distance(points[i - 1], points[i]);
                if (left <= seg && seg > 0) return points[i - 1] + (points[i] - points[i - 1]) * (left / seg);
                left -= seg;
            }
            return points[points.Length - 1];
        }

        static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float k)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = dot < 0 ? -1 : 1;
            dot *= sign;
            float wa = 1 - k, wb = k * sign;
            if (dot < 0.9995f)
            {
                float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
                wa = MathF.Sin((1 - k) * angle) / sin;
                wb = MathF.Sin(k * angle) / sin * sign;
            }
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
    }
}
