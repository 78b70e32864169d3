/*
 * Plays a forward or back UI sound through EffectSupport whenever certain UI and navigation events
 * are broadcast. Clicks, forward steps, pane openings and car changes play the forward clip.
 * UI_BACK and the return to the intro menu play the back clip, so closing SettingPane sounds the
 * back clip.
 */
using Game.Domain;
using Game.Logic;
using Game.Render;
using Exp.Domain;
using Exp.Render;

namespace Exp.UI
{
    public class UISoundEffect
    {
        private EffectSupport effect;
        private GameEventManager gameEventManager;

        public UISoundEffect()
        {
            effect = BeanFactory.GetBean<EffectSupport>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();

            gameEventManager.AddListener(GameEvent.UI_CLICK,OnForward);
            gameEventManager.AddListener(GameEvent.UI_FORWARD,OnForward);
            gameEventManager.AddListener(GameEvent.UI_BACK,OnBack);
            gameEventManager.AddListener(ExpGameEvent.SHOW_LEVEL_SELECT,OnForward);
            gameEventManager.AddListener(ExpGameEvent.SHOW_LEVEL_GALLERY,OnForward);
            gameEventManager.AddListener(ExpGameEvent.SHOW_GUIDE,OnForward);
            gameEventManager.AddListener(ExpGameEvent.SHOW_PRIVACY,OnForward);
            gameEventManager.AddListener(ExpGameEvent.SHOW_SETTING,OnForward);
            gameEventManager.AddListener(ExpGameEvent.SHOW_INTRO_MENU,OnBack);
            gameEventManager.AddListener(ExpGameEvent.CAR_CHANGE, OnForward);
        }

        /// <summary>
        /// The event's content is ignored; only the handler the event is routed to decides which
        /// clip plays.
        /// </summary>
        private void OnForward(GameEvent gameEvent)
        {
            effect.AddSound(EffectStore.AUDIO_UI_FORWARD);
        }

        private void OnBack(GameEvent gameEvent)
        {
            effect.AddSound(EffectStore.AUDIO_UI_BACK);
        }
    }
}
