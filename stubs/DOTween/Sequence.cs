// Stand-in for DOTween's DG.Tweening.Sequence: intervals, callbacks and tweens run one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        // A tween or a callback, starting `Start` seconds into the sequence.
        private class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;
        }

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private int next;

        internal Sequence()
        {
        }

        internal override float Duration => duration;

        /// <summary>
        /// This stub takes new items at any time, even after the sequence has started, whereas
        /// DOTween locks a sequence once it starts and refuses further additions.
        /// </summary>
        public Sequence Append(Tween tween)
        {
            DOTween.Detach(tween);
            items.Add(new Item { Start = duration, Tween = tween });
            duration += tween.Duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { Start = duration, Callback = callback });
            return this;
        }

        internal override bool Goto(float position)
        {
            while (next < items.Count && items[next].Start <= position)
            {
                Item item = items[next];
                if (item.Callback != null)
                {
                    next++;
                    item.Callback();
                    continue;
                }
                if (!item.Tween.Goto(position - item.Start))
                {
                    break;
                }
                next++;
                item.Tween.Complete();
            }
            return next == items.Count && position >= duration;
        }
    }
}
