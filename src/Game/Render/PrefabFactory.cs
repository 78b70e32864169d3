using System.Collections.Generic;
using UnityEngine;
using Game.Util;

namespace Game.Render
{
    public class PrefabFactory
    {
        private IDictionary<string, GameObject> prefabes;

        public PrefabFactory()
        {
            prefabes = new Dictionary<string, GameObject>();
        }

        public GameObject GetPrefab(string name)
        {
            if(!prefabes.ContainsKey(name))
            {
                Debug.Log("load prefab : " + name);
                GameObject prefabObj = ResourceLoader.Load<GameObject>(name);
                if(prefabObj == null)
                {
                    return null;
                }
                prefabObj.name = name;
                prefabes.Add(name, prefabObj);
            }
            return prefabes[name];
        }
    }
}
