// Stand-in for DOTween's DOGetter and DOSetter delegates (DG.Tweening.Core).
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
