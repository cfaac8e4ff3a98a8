// Stand-in for DOTween's DOTween class, its enums and the TweenCallback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic, InQuint, InExpo, OutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}
