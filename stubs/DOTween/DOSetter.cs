// Stand-in for DOTween's DG.Tweening.Core.DOSetter: the setter a tween writes its value through.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<T>(T value);
}
