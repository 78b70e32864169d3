/*
 * Shows the tutorial guide the first time a game level opens, records that in player prefs, and
 * also shows it whenever SHOW_GUIDE is broadcast. Closing it hides the guide and starts the level,
 * so the first run starts from here rather than from GameStartPane's button.
 */
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class GuidePane : UISupport
    {
        public static readonly string HAS_SHOW_KEY = "guide_has_show";
        private Transform pane;
        private Button closeButton;
        private LevelManager levelManager = BeanFactory.GetBean<LevelManager>();

        protected override void InitUI(GameEvent gameEvent = null)
        {
            var ui = GameObject.Find("UI Canvas").transform;
            pane = ui.Find("GuidePane");
            InitButtons();
            // Subscribed inside InitUI, so each call to InitUI adds another listener.
            GetGameEventManager().AddListener(ExpGameEvent.SHOW_GUIDE, (value)=> {
                Show(pane);
            });
            if (levelManager.IsGameLevel() && PlayerPrefs.GetInt(HAS_SHOW_KEY, 0) == 0) {
                // The flag is set as the guide is shown, so it counts as seen even if the game
                // exits before the guide is closed.
                PlayerPrefs.SetInt(HAS_SHOW_KEY, 1);
                Show(pane);
            }
        }

        private void InitButtons() 
        {
            closeButton = pane.Find("CloseButton").GetComponent<Button>();
            closeButton.onClick.AddListener(StartGame);
        }

        private void StartGame()
        {
            Hide(pane);
            levelManager.Start();
        }
    }
}
