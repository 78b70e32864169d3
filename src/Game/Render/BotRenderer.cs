/*
 * Narrows AgentRenderer to Bot agents owned by a BotManager; object creation defers to the base
 * class, and Render does nothing, leaving sync to subclasses.
 */
using UnityEngine;
using Game.Domain;
using Game.Logic;

namespace Game.Render
{
    public abstract class BotRenderer<T, TM> : AgentRenderer<T, TM> where T: Bot where TM:BotManager<T>
    {
        public BotRenderer() : base()
        {

        }

        protected override Transform CreateAgentObj(T agent)
        {
            return base.CreateAgentObj(agent);
        }

        protected override void Render(T bot, Transform botObj)
        {
           
        }       
    }
}
