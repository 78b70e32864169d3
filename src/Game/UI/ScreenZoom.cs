/*
 * Each TICK, moves the main camera's local height by the input zoom value, clamped to the range
 * Y_MIN to Y_MAX.
 */
using UnityEngine;
using Game.Domain;
using Game.Logic;

namespace Game.UI
{
    public class ScreenZoom : UISupport
    {
        private static readonly float ZOOM_SCALE = 10;
        private static readonly float Y_MAX = 36;
        private static readonly float Y_MIN = 10;

        public ScreenZoom()
        {
            GetGameEventManager().AddListener(GameEvent.TICK, OnTick);
        }

        private void OnTick(GameEvent gameEvent)
        {
            float zoom = GetInputController().GetZoom();
            if(zoom == 0){
                return;
            }
            Debug.Log("screen zoom : " + zoom);
            Vector3 p = GetCamera().localPosition;
            // From y = 30, zoom 1 gives 40, clamped to 36; zoom -3 gives 0, clamped to 10.
            float y = p.y + zoom * ZOOM_SCALE;
            y = Mathf.Max(y, Y_MIN);
            y = Mathf.Min(y, Y_MAX);
            p = new Vector3(p.x, y, p.z);
            GetCamera().localPosition = p;
        }

        private Transform GetCamera()
        {
            return Camera.main.transform;
        }
    }
}
