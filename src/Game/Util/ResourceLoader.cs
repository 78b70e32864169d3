using UnityEngine;

namespace Game.Util
{
    public class ResourceLoader
    {
        // Loads an asset from the Resources folder; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }
    }
}
