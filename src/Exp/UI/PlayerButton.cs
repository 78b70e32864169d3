/*
 * Wires the "Time" and "Finger" prop buttons to the player manager and keeps their count labels
 * current. Clicks call UseTime or UseFinger. The labels refresh when a token is collected, a prop
 * is used or the game resumes, and each refresh reads both counts back from the player.
 */
using Game.Domain;
using Game.Logic;
using Game.UI;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class PlayerButton : UISupport
    {
        private Text timeCount;
        private Text fingerCount;
        private IPlayerManager playerManager;

        /// <summary>
        /// IPlayerManager must already be registered in BeanFactory when this is built; each scene
        /// does that at the start of InitLogic.
        /// </summary>
        public PlayerButton()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            var time = GameObject.Find("UI Canvas/PropPane/Time").transform;
            timeCount = time.Find("Count").GetComponent<Text>();
            time.GetComponent<Button>().onClick
                .AddListener(() => playerManager.UseTime());

            var finger = GameObject.Find("UI Canvas/PropPane/Finger").transform;
            fingerCount = finger.Find("Count").GetComponent<Text>();
            finger.GetComponent<Button>().onClick
                .AddListener(() => playerManager.UseFinger());

            GetGameEventManager().AddListener(ExpGameEvent.TOKEN_COLLECT, UpdateUI);
            GetGameEventManager().AddListener(ExpGameEvent.USE_TIME, UpdateUI);
            GetGameEventManager().AddListener(ExpGameEvent.USE_FINGER, UpdateUI);
            GetGameEventManager().AddListener(GameEvent.GAME_RESUME, UpdateUI);
        }

        /// <summary>
        /// Both counts are read afresh from the player rather than from the event payload, so each
        /// of the four subscribed events gives the same result.
        /// </summary>
        protected override void UpdateUI(GameEvent gameEvent = null)
        {
            base.UpdateUI(gameEvent);

            timeCount.text = playerManager.GetPlayer().GetTimeNum().ToString();
            fingerCount.text = playerManager.GetPlayer().GetFingerNum().ToString();
        }
    }
}
