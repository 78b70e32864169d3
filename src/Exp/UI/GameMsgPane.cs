/*
 * Pops up a short message when a token is collected, naming it as a finger or time prop, and hides
 * it two seconds later. Each new token cancels the pending hide before scheduling a fresh one.
 * Rapid pickups therefore keep the pane up until two seconds after the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Logic;
using Exp.Domain;
using Game.UI;
using Game.Render;
using Game.Domain;
using Exp.Render;

namespace Exp.UI
{
    public class GameMsgPane : UISupport
    {
        private Transform pane;
        private Text titleText;
        private Text valueText;
        private EffectSupport effect = BeanFactory.GetBean<EffectSupport>();
        private LanguageManager languageManager = BeanFactory.GetBean<LanguageManager>();
        private GameTimer gameTimer = BeanFactory.GetBean<GameTimer>();

        public GameMsgPane()
        {
            GetGameEventManager().AddListener(ExpGameEvent.TOKEN_COLLECT, OnTokenCollect);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            var ui = GameObject.Find("UI Canvas").transform;
            pane = ui.Find("MsgPane");
            Hide(pane);
            titleText = pane.Find("Title").GetComponent<Text>();
            valueText = pane.Find("Value").GetComponent<Text>();
        }

        private void OnTokenCollect(GameEvent gameEvent)
        {
            var token = gameEvent.Data as Token;
            titleText.text = languageManager.GetValue("propGot");
            valueText.text = GetTokenName(token);
            Show(pane);
            // Removing first stops an earlier timer from hiding this newer message early.
            gameTimer.RemoveCallback(HideMsg);
            gameTimer.AddCallback(HideMsg, 2.0f);
        }

        private void HideMsg()
        {
            Hide(pane);
        }

        private string GetTokenName(Token token)
        {
            // Finger is checked before Time, so a token with both counts is named as a finger
            // prop; a token with neither gets an empty name.
            if (token.Finger > 0)
            {
                return languageManager.GetValue("propFinger");
            }
            if (token.Time > 0)
            {
                return languageManager.GetValue("propTime");
            }
            return "";
        }
    }
}
