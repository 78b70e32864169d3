/*
 * Subscribes to the tick event in Initialize and runs one tick at once, so the first update does
 * not wait for the next broadcast; each tick fetches the current player and the camera transform.
 */
using Game.Domain;
using Game.Logic;
using Game.Util;
using Exp.Logic;
using UnityEngine;

namespace Exp.Render
{
    public class CameraRenderer : IInitialize
    {
        private IPlayerManager playerManager;
        private GameEventManager gameEventManager;

        public void Initialize()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.TICK, OnTick);
            OnTick();
        }

        /// <summary>
        /// gameEvent defaults to null so Initialize can call this directly without an event.
        /// </summary>
        private void OnTick(GameEvent gameEvent = null)
        {
            var player = playerManager.GetPlayer();
            var t = CameralUtils.GetCamera().transform;
        }
    }
}
