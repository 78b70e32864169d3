/*
 * Mirrors the agents of one AgentManager as scene objects. On each fixed tick it walks the
 * manager's agents, creates or reuses a Transform for each on first sight, stores it on the agent
 * under the "agentObj" attribute, and calls Render so subclasses can sync it. On AGENT_REMOVE the
 * bound object is either destroyed or deactivated and pooled by prefab name for the next creation.
 * Objects sit under a root container named after T, which is looked up again after each scene
 * load. The constructor fetches the event manager, so BeanFactory must supply it when a renderer
 * is built.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Game.UI;
using Game.Util;
using Game.Domain;
using Game.Logic;

namespace Game.Render
{
    public abstract class AgentRenderer<T, TM> where T: Agent where TM:AgentManager<T>
    {
        private TM agentManager;
        private Transform objContainer;
        /// <summary>
        /// True by default; removed objects then go to objPool instead of being destroyed.
        /// </summary>
        private bool cacheEnabled;
        /// <summary>
        /// When true, creation first reuses a container child already named with the agent ID.
        /// </summary>
        private bool checkExistsBeforeObjCreate;
        /// <summary>
        /// Live objects keyed by object name, which creation sets to the agent ID; removal ignores
        /// agents missing from here.
        /// </summary>
        private IDictionary<string, Transform> objMap;
        /// <summary>
        /// Inactive reusable objects keyed by the prefab path from GetAgentPrefabName.
        /// </summary>
        private IDictionary<string, IList<Transform>> objPool;
        private GameEventManager gameEventManager;
        private PrefabFactory prefabFactory;

        public AgentRenderer() 
        {
            agentManager = null;
            objContainer = null;
            cacheEnabled = true;
            checkExistsBeforeObjCreate = false;
            objMap = new Dictionary<string, Transform>();
            objPool = new Dictionary<string, IList<Transform>>();
            // Subscribing in the constructor means every renderer instance hears these events from
            // the moment it is built.
            GetGameEventManager().AddListener(GameEvent.FIXED_TICK, OnTick);
            GetGameEventManager().AddListener(GameEvent.SCENE_LOAD, OnSceneLoad);
            GetGameEventManager().AddListener(GameEvent.AGENT_REMOVE, OnRemove);
        }

        #region life cycle

        protected virtual void OnSceneLoad(GameEvent gameEvent)
        {
            // Dropping the cached Transform makes GetObjContainer look the container up again in
            // the newly loaded scene.
            objContainer = null;
        }

        protected virtual void OnRemove(GameEvent gameEvent)
        {
            // Every agent manager broadcasts AGENT_REMOVE; the as-cast filters out agents of other
            // types.
            T agent = gameEvent.Data as T;
            if(agent == null)
            {
                return;
            }         
            if(!objMap.ContainsKey(agent.ID))
            {
                Debug.LogWarning("unknown obj : " + agent.ID);
                return;
            }
            Transform agentObj = agent.GetAttr<Transform>("agentObj");
            if(agentObj == null)
            {
                Debug.LogWarning("agent has not bound obj : " + agent.ID);
                return;
            }
            // objMap is keyed by object name, which equals the agent ID set in CreateAgentObj.
            objMap.Remove(agentObj.name);
            // destroy obj
            if(!cacheEnabled)
            {
                if(Application.isEditor)
                {
                    Debug.Log("destroy obj : id=" + agentObj.name + ", type=" + typeof(T));
                }
                GameObject.Destroy(agentObj.gameObject); 
                return ;
            }
            // cache the obj for next use
            agentObj.gameObject.SetActive(false);
            // This path matches the prefabObj.name used for pool lookup, because PrefabFactory
            // renames loaded prefabs to their load path.
            string prefabName = GetAgentPrefabName(agent);
            if(Application.isEditor)
            {
                Debug.Log("cache unused obj : id=" + agentObj.name + ", type=" + typeof(T) + ", prefab=" + prefabName);
            }
            if(!objPool.ContainsKey(prefabName))
            {
                objPool.Add(prefabName, new List<Transform>());
            }
            objPool[prefabName].Add(agentObj);
        }

        protected virtual void OnTick(GameEvent gameEvent)
        {
            // GetAgents returns a copy, so the manager's registry can change during rendering.
            foreach(T agent in GetAgentManager().GetAgents())
            {
                // Objects are created here, so a newly added agent gets its object on the next
                // fixed tick.
                Transform agentObj = GetAgentObj(agent);
                // Null when the agent has no prefab or its prefab cannot be loaded; such agents
                // are skipped.
                if(agentObj != null)
                {
                    Render(agent, agentObj);
                }
            }
        }

        protected virtual void Render(T agent, Transform obj)
        {
        }
        #endregion

        #region object

        protected Transform GetAgentObj(T agent)
        {
            Transform agentObj = agent.GetAttr<Transform>("agentObj");
            if(agentObj == null)
            {
                agentObj = CreateAgentObj(agent);
                agent.SetAttr("agentObj", agentObj);
            }
            return agentObj;
        }

        protected virtual Transform CreateAgentObj(T agent)
        {
            if(checkExistsBeforeObjCreate)
            {
                // Transform.Find without a slash searches direct children by name. An object found
                // this way is returned without being recorded in objMap.
                Transform tempObj = GetObjContainer().Find(agent.ID);
                if(tempObj != null)
                {
                    return tempObj;
                }
            }
            GameObject prefabObj = GetAgentPrefabObj(agent);
            if(prefabObj == null)
            {
                return null;
            }
            GameObject instanceObj = null;
            if(cacheEnabled)
            {
                // Matches the pool key written by OnRemove; the entry at index 0 is reused and
                // reactivated.
                if(objPool.ContainsKey(prefabObj.name))
                {
                  IList<Transform> cacheObjs = objPool[prefabObj.name];
                  if(cacheObjs.Count > 0)
                  {
                      Transform cacheObj = cacheObjs[0];
                      if(Application.isEditor)
                        {
                            Debug.Log("use cache obj : type=" + typeof(T) + ", oldName=" + cacheObj.name + ", id=" + agent.ID + ", prefab=" + prefabObj.name);
                        }
                      instanceObj = cacheObj.gameObject;
                      instanceObj.SetActive(true);
                      cacheObjs.RemoveAt(0);
                  }
                }
            }
            if(instanceObj == null)
            {
                if(Application.isEditor)
                {
                    Debug.Log("create obj : type=" + typeof(T) + ", id=" + agent.ID + ", prefab=" + prefabObj.name);
                }
                // Only new instances are parented and layered here; pooled objects keep the parent
                // and layer they were created with.
                instanceObj = GameObject.Instantiate(prefabObj, GetObjContainer());
                // Sets only this GameObject's layer, not its children's.
                instanceObj.layer = GetLayerMask(); // default
            }
            // Naming by ID is what objMap and the existence check rely on. Position, rotation and
            // scale are local, relative to the container.
            instanceObj.name = agent.ID;
            instanceObj.transform.localPosition = agent.Position;
            instanceObj.transform.localRotation = agent.Rotation;
            instanceObj.transform.localScale = agent.Scale;
            // Add throws if an object with this agent ID is already live.
            objMap.Add(instanceObj.name, instanceObj.transform);
            return instanceObj.transform;
        }

        protected Transform GetObjContainer()
        {
            if(objContainer == null)
            {
                // The leading slash restricts Find to root-level objects.
                GameObject containerObj = GameObject.Find("/" + GetObjContainerName());
                if(containerObj == null)
                {
                    containerObj = new GameObject(GetObjContainerName());
                    containerObj.layer = GetLayerMask(); // default
                }
                objContainer = containerObj.transform;
            }
            return objContainer;
        }

        #endregion
        #region helpers

        protected TM GetAgentManager()
        {
            if(agentManager == null)
            {
                agentManager = BeanFactory.GetBean<TM>();
            }
            return agentManager;
        }

        protected virtual string GetObjContainerName()
        {
            // For an agent type named Bot this gives "BotContainer".
            return typeof(T).Name + "Container";
        }
        protected virtual int GetLayerMask()
        {
            return SceneLayers.Default;
        }

        protected virtual GameObject GetAgentPrefabObj(T agent)
        {
            string prefabName = GetAgentPrefabName(agent);
            if(prefabName == null)
            {
                Debug.LogWarning("can not get prefab name : type=" + typeof(T) + ", id=" + agent.ID);
                return null;
            }
            GameObject prefabObj = GetPrefabFactory().GetPrefab(prefabName);
            if(prefabObj == null)
            {
                Debug.LogWarning("can not find prefab obj : " + prefabName);
            }
            return prefabObj;
        }

        protected virtual string GetAgentPrefabName(T agent)
        {
            if(agent.Prefab == null)
            {
                return null;
            }
            // For Prefab "Tree" this gives "Prefabs/Tree", which is both the resource path and the
            // pool key.
            return "Prefabs/" + agent.Prefab;
        }

        protected GameEventManager GetGameEventManager()
        {
            if(gameEventManager == null)
            {
                gameEventManager = BeanFactory.GetBean<GameEventManager>();
            }
            return gameEventManager;
        }

        protected PrefabFactory GetPrefabFactory()
        {
            if(prefabFactory == null)
            {
                prefabFactory = BeanFactory.GetBean<PrefabFactory>();
            }
            return prefabFactory;
        }
        #endregion

        public void SetCheckExistsBeforeObjCreate(bool value)
        {
            checkExistsBeforeObjCreate = value;
        }
        /// <summary>
        /// Only affects later removals and creations; objects already pooled stay in objPool.
        /// </summary>
        public void SetCacheEnabled(bool value)
        {
            cacheEnabled = value;
        }
    }
}
