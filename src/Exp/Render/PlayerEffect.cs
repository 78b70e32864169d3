/*
 * Plays sounds at the player's position in response to game events: token collection, goods sent,
 * wrong goods, switching goods and both prop uses. Each handler ignores the event data and asks
 * EffectSupport for a sound at the player's current position.
 */
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using Game.Render;
using UnityEngine;

namespace Exp.Render
{
    public class PlayerEffect
    {
        // --------------------------------------------------
        // 玩家声音和特效
        // --------------------------------------------------
        private EffectSupport effect;
        private IPlayerManager playerManager;
        private GameEventManager gameEventManager;

        public PlayerEffect()
        {
            InitObjs();
            // The beans are fetched before the listeners are added, because every handler reads
            // effect and playerManager.
            effect = BeanFactory.GetBean<EffectSupport>();
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(ExpGameEvent.TOKEN_COLLECT, OnTokenCollect);
            gameEventManager.AddListener(ExpGameEvent.GOODS_SEND, OnGoodSend);
            gameEventManager.AddListener(ExpGameEvent.GOODS_ERROR, OnGoodError);
            gameEventManager.AddListener(ExpGameEvent.GOODS_NEXT, OnGoodNext);
            gameEventManager.AddListener(ExpGameEvent.USE_TIME, OnUseProp);
            gameEventManager.AddListener(ExpGameEvent.USE_FINGER, OnUseProp);
        }

        private void InitObjs()
        {
        }

        private void OnTokenCollect(GameEvent gameEvent)
        {
            effect.AddSound(playerManager.GetPlayer().Position, EffectStore.AUDIO_TOKEN_COLLECT);
        }

        /// <summary>
        /// Both USE_TIME and USE_FINGER are routed here and play the token-collect sound.
        /// </summary>
        private void OnUseProp(GameEvent gameEvent)
        {
            effect.AddSound(playerManager.GetPlayer().Position, EffectStore.AUDIO_TOKEN_COLLECT);
        }

        private void OnGoodSend(GameEvent gameEvent)
        {
            // Only the send sound passes the extra arguments null and 0.6; the other sounds call
            // AddSound with the position and sound alone.
            effect.AddSound(playerManager.GetPlayer().Position, EffectStore.AUDIO_GOODS_SEND, null, 0.6f);
        }
        
        private void OnGoodNext(GameEvent gameEvent)
        {
            // Fired after PlayerRenderer broadcasts GOODS_NEXT when a click cycles the cargo.
            effect.AddSound(playerManager.GetPlayer().Position, EffectStore.AUDIO_GOODS_NEXT);
        }
        
        private void OnGoodError(GameEvent gameEvent)
        {
            effect.AddSound(playerManager.GetPlayer().Position, EffectStore.AUDIO_GOODS_ERROR);
        }
    }
}
