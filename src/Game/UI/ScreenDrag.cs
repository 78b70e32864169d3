/*
 * Each TICK, pans the main camera across its local X-Z plane by the current pointer drag.
 */
using UnityEngine;
using Game.Domain;
using Game.Logic;

namespace Game.UI
{
    public class ScreenDrag : UISupport
    {
        /// <summary>
        /// About 0.0222 per unit of pointer movement: a 90-unit horizontal drag moves the camera 2
        /// units.
        /// </summary>
        private static readonly float MOVE_SCALE = 0.4f * 50 / 900;

        public ScreenDrag()
        {
            GetGameEventManager().AddListener(GameEvent.TICK, OnTick);
        }

        private void OnTick(GameEvent gameEvent)
        {
            PointerInfo drag = GetInputController().GetDrag();
            if (drag == null)
            {
                return;
            }
            Vector3 delta = drag.CurrentPosition - drag.PreviousPosition;            
            Vector3 p = GetCamera().localPosition;
            // Pointer X drives camera X and pointer Y drives camera Z, both inverted so the scene
            // follows the pointer.
            p = new Vector3(p.x - delta.x * MOVE_SCALE, p.y, p.z - delta.y * MOVE_SCALE);
            GetCamera().localPosition = p;
        }

        private Transform GetCamera()
        {
            return Camera.main.transform;
        }
    }
}
