/*
 * Caches prefabs loaded through ResourceLoader by their resource path, so each prefab is loaded
 * once. Loaded assets are renamed to that path, which AgentRenderer relies on for its pool keys.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Util;

namespace Game.Render
{
    public class PrefabFactory
    {
        private IDictionary<string, GameObject> prefabs;

        public PrefabFactory()
        {
            prefabs = new Dictionary<string, GameObject>();
        }

        public GameObject GetPrefab(string name)
        {
            if(!prefabs.ContainsKey(name))
            {
                Debug.Log("load prefab : " + name);
                GameObject prefabObj = ResourceLoader.Load<GameObject>(name);
                // Failed loads are not cached, so the load is tried again on the next call.
                if(prefabObj == null)
                {
                    return null;
                }
                prefabObj.name = name;
                prefabs.Add(name, prefabObj);
            }
            return prefabs[name];
        }
    }
}
