// Stand-in for DOTween's DG.Tweening.Tween: the time kept by a tween, its update clock and its
// OnComplete callback.
namespace DG.Tweening
{
    public abstract class Tween
    {
        private float elapsed;
        private TweenCallback onComplete;

        internal bool Unscaled { get; private set; }

        internal abstract float Duration { get; }

        // true: runs on unscaled time
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            Unscaled = isIndependentUpdate;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Moves the tween to `position` seconds from its start; true once it is at its end.
        internal abstract bool Goto(float position);

        internal bool Advance(float dt)
        {
            elapsed += dt;
            return Goto(elapsed);
        }

        internal void Complete()
        {
            onComplete?.Invoke();
        }
    }
}
