using UnityEngine;

namespace Game.UI
{
    // Reads the pointer and the scroll wheel for the scene's beans.
    public class InputController
    {
        private int frame = -1;
        private Vector3 previousPosition;
        private Vector3 currentPosition;

        // The pointer on the frame it goes down, else null.
        public PointerInfo GetClick()
        {
            Refresh();
            if (!Input.GetMouseButtonDown(0))
            {
                return null;
            }
            return new PointerInfo(currentPosition, currentPosition);
        }

        // The pointer while it is held and has moved since the last frame, else null.
        public PointerInfo GetDrag()
        {
            Refresh();
            if (!Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
            {
                return null;
            }
            if (previousPosition == currentPosition)
            {
                return null;
            }
            return new PointerInfo(previousPosition, currentPosition);
        }

        // The scroll wheel's movement this frame, 0 when there is none.
        public float GetZoom()
        {
            return Input.mouseScrollDelta.y;
        }

        // Takes the pointer's position once a frame, however many callers ask.
        private void Refresh()
        {
            if (frame == Time.frameCount)
            {
                return;
            }
            frame = Time.frameCount;
            previousPosition = currentPosition;
            currentPosition = Input.mousePosition;
        }
    }
}
