// Stand-in for DOTween's plug-in option structs (DG.Tweening.Plugins.Options), the third type argument of TweenerCore.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }
}
