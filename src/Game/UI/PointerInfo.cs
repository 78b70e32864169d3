using UnityEngine;

namespace Game.UI
{
    // Where the pointer was on the last frame and where it is now, in screen pixels.
    public class PointerInfo
    {
        public Vector3 PreviousPosition { get; }

        public Vector3 CurrentPosition { get; }

        public PointerInfo(Vector3 previousPosition, Vector3 currentPosition)
        {
            PreviousPosition = previousPosition;
            CurrentPosition = currentPosition;
        }
    }
}
