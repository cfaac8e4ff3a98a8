// Stand-in for DOTween's plug-in option types (type arguments of TweenerCore).
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct ColorOptions { }
    public struct PathOptions { }
    public struct NoOptions { }
}
