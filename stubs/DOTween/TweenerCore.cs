// Stand-in for DOTween's TweenerCore<T1, T2, TPlugOptions>: the typed tweener the shortcuts return.
using DG.Tweening;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal T2 startValue, endValue, changeValue;

        internal TweenerCore(Object target, float duration) : base(target, duration)
        {
        }

        internal override void SetStart(object value)
        {
            startValue = (T2)value;
        }
    }
}
