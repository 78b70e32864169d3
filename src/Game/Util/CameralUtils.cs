using UnityEngine;

namespace Game.Util
{
    public class CameralUtils
    {
        public static Camera GetCamera()
        {
            return Camera.main;
        }

        // World height the orthographic camera shows.
        public static float GetViewHeight()
        {
            return GetCamera().orthographicSize * 2;
        }

        // World width the orthographic camera shows.
        public static float GetViewWidth()
        {
            return GetViewHeight() * GetCamera().aspect;
        }
    }
}
