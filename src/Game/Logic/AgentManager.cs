/*
 * Keeps a registry of one agent type keyed by ID and drives per-agent updates from the fixed tick.
 * Initialize must run before agents are added, removed or ticked: it fetches the timer and event
 * manager from BeanFactory and subscribes OnTick to FIXED_TICK. AddAgent and RemoveAgent broadcast
 * AGENT_ADD and AGENT_REMOVE with the agent as event data, which renderers listen for. Subclasses
 * put their work in the per-agent OnTick overload; the base version does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Domain;

namespace Game.Logic
{
    public abstract class AgentManager<T> : IInitialize where T: Agent
    {
        /// <summary>
        /// Keyed by agent.ID, so each ID may be registered only once.
        /// </summary>
        private IDictionary<string, T> agents;
        private GameTimer gameTimer;
        private GameEventManager gameEventManager;

        public AgentManager() 
        {
            agents = new Dictionary<string, T>();
        }

        public virtual void Initialize()
        {
            gameTimer = BeanFactory.GetBean<GameTimer>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.FIXED_TICK, OnTick);
        }

        protected virtual void OnTick(GameEvent gameEvent)
        {
            // The FIXED_TICK data must be a boxed float holding the step in seconds; any other
            // type makes this cast throw.
            float deltaTime = (float)gameEvent.Data;
            // GetAgents returns a copy, so OnTick may add or remove agents without breaking this
            // loop.
            foreach(T agent in GetAgents())
            {
                OnTick(agent, deltaTime);
            }
        }
        protected virtual void OnTick(T agent, float deltaTime)
        {
        }

        protected GameEventManager GetGameEventManager()
        {
            return gameEventManager;
        }
        protected GameTimer GetGameTimer()
        {
            return gameTimer;
        }

        public virtual IList<T> GetAgents()
        {
            // A new list each call; changing it does not touch the registry.
            return new List<T>(agents.Values);
        }

        public void AddAgent(T agent, Vector3 position)
        {
            agent.Position = position;
            AddAgent(agent);
        }
        public virtual void AddAgent(T agent)
        {       
            if(Application.isEditor)
            {
                Debug.Log("add agent : id=" + agent.ID + ", name=" + agent.Name + ", type=" + typeof(T));
            }      
            // Dictionary.Add throws on a duplicate ID before the broadcast, so no AGENT_ADD is
            // sent for a duplicate.
            agents.Add(agent.ID, agent);
            GetGameEventManager().Broadcast(new GameEvent(GameEvent.AGENT_ADD, agent), false);
        }
        public virtual void RemoveAgent(T agent)
        {
            if(Application.isEditor)
            {
                Debug.Log("remove agent : id=" + agent.ID + ", name=" + agent.Name + ", type=" + typeof(T));
            }
            // Removing an unknown ID does nothing here, but AGENT_REMOVE is still broadcast.
            agents.Remove(agent.ID);
            GetGameEventManager().Broadcast(new GameEvent(GameEvent.AGENT_REMOVE, agent), false);
        }

        public virtual T GetAgent(string id)
        {
            if(agents.ContainsKey(id))
            {
                return agents[id];
            }
            // Yields null for an unknown ID.
            return default(T);
        }

        public virtual bool ContainsAgent(string id)
        {
            return agents.ContainsKey(id);
        }
        public virtual bool ContainsAgent(T agent)
        {
            return ContainsAgent(agent.ID);
        }

        public bool HasAgent(Vector3 position, float r)
        {
            foreach(T agent in agents.Values)
            {
                // Strict comparison in full 3D distance: with r = 2, an agent exactly 2 units away
                // does not count.
                if((agent.Position - position).magnitude < r)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
