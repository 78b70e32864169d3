// Stand-in for DOTween's DG.Tweening.DOTween: makes float tweens and sequences and moves them
// each frame on the engine's clock (scaled, or unscaled for SetUpdate(true)).
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        // Tweens that run on their own (not inside a sequence).
        private static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            UnityEngine.Engine.StepTweens = Step;
            UnityEngine.Engine.ClearTweens = Clear;
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            Tweener tween = new Tweener(setter, startValue, endValue, duration);
            running.Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            running.Add(sequence);
            return sequence;
        }

        // A tween appended to a sequence is run by the sequence from then on.
        internal static void Detach(Tween tween)
        {
            running.Remove(tween);
        }

        private static void Step(float scaledDt, float unscaledDt)
        {
            // Tweens made during this step start on the next one.
            foreach (Tween tween in running.ToArray())
            {
                if (tween.Advance(tween.Unscaled ? unscaledDt : scaledDt))
                {
                    running.Remove(tween);
                    tween.Complete();
                }
            }
        }

        private static void Clear()
        {
            running.Clear();
        }
    }
}
