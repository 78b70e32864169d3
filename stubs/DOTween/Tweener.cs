// Stand-in for DOTween's DG.Tweening.Tweener: a float going linearly from a start to an end value.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        private readonly DOSetter<float> setter;
        private readonly float startValue;
        private readonly float endValue;
        private readonly float duration;

        internal Tweener(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            this.setter = setter;
            this.startValue = startValue;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override float Duration => duration;

        internal override bool Goto(float position)
        {
            // The value moves linearly here; DOTween eases with Ease.OutQuad by default unless
            // SetEase changes it.
            float t = duration > 0 ? Math.Min(position / duration, 1f) : 1f;
            setter(startValue + (endValue - startValue) * t);
            return position >= duration;
        }
    }
}
