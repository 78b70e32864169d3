/*
 * Drives the in-level HUD. A repeating one-second timer callback writes the game time and the
 * number of TICK events counted since the last update, shown as FPS. Setup also fills the optional
 * mission name. The countdown timeline plays the first time the status becomes COUNT_DOWN.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Logic;
using Game.UI;
using Exp.Logic;
using Game.Domain;
using Game.Util;

namespace Exp.UI
{
    public class GameLevelUI : UISupport
    {
        private int frames = 0;
        private Text timeText;
        private Text debugText;
        private LevelManager levelManager;
        private GameTimer gameTimer;

        public GameLevelUI()
        {
            gameTimer = BeanFactory.GetBean<GameTimer>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            // Repeats every second and resets the tick counter, so the counter reads as ticks per
            // second.
            gameTimer.AddCallback<GameEvent>(UpdateUI, 1.0f, null, true);
            GetGameEventManager().AddListener(GameEvent.TICK, OnTick);
            GetGameEventManager().AddListener(GameEvent.GAME_STATUS_CHANGE, OnStatusChange);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            timeText = GameObject.Find("UI Canvas/TimeLabel/Text").GetComponent<Text>();
            debugText = GameObject.Find("UI Canvas/DebugLabel/Text").GetComponent<Text>();
            // A pause also refreshes the labels, which resets the tick count partway through an
            // interval.
            GetGameEventManager().AddListener(GameEvent.GAME_PAUSE, UpdateUI);
            var levelNameText = GameObject.Find("UI Canvas/MissionLabel/Text");
            // The mission label is optional; scenes without it skip setting the name.
            if (levelNameText != null) 
            {
                levelNameText.GetComponent<TMPro.TextMeshProUGUI>().text = levelManager.GetCurrentLevel().Name;
            }
        }    
        
        
    
        private void OnTick(GameEvent gameEvent = null)
        {
            frames ++;
        }

        protected override void UpdateUI(GameEvent gameEvent = null)
        {
            base.UpdateUI(gameEvent);
            // Game time is truncated to whole seconds before formatting.
            timeText.text = TimeFormater.Format((int)gameTimer.GetTime());
            debugText.text = "FPS: " + frames.ToString();
            frames = 0;
        }

        private void OnStatusChange(GameEvent gameEvent)
        {
            if (levelManager.GetStatus() == GameStatus.COUNT_DOWN)
            {
                Debug.Log("play count down");
                var countdownDirector = GameObject.Find("UI Canvas/Countdown").GetComponent<UnityEngine.Playables.PlayableDirector>();
                countdownDirector.Play();
                // Unsubscribes after the first countdown, so later changes to COUNT_DOWN do not
                // replay it.
                GetGameEventManager().RemoveListener(GameEvent.GAME_STATUS_CHANGE, OnStatusChange);
            }
        }
    }
}
