/*
 * Lets the menu step through cars with Prev and Next buttons, and locks the start button while the
 * chosen car is above the unlocked one. Each step sets the car through IPlayerManager and redraws.
 * The redraw compares the chosen car with ScoreManager's unlocked car and, for a locked car, shows
 * the level that unlocks it.
 */
using Game.Domain;
using Game.Logic;
using Game.UI;
using Game.Util;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class PlayerSelect : UISupport
    {
        private Button prev;
        private Button next;

        private Text unlockTip;
        private Transform levelPane;

        private Button startButton;

        private IPlayerManager playerManager;
        private ScoreManager scoreManager;
        private LanguageManager languageManager;

        public PlayerSelect()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            scoreManager = BeanFactory.GetBean<ScoreManager>();
            languageManager = BeanFactory.GetBean<LanguageManager>();
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            Transform playerSelect = GameObject.Find("UI Canvas/PlayerSelect").transform;

            prev = playerSelect.Find("Prev").GetComponent<Button>();
            prev.onClick.AddListener(() => AddCar(-1));

            next = playerSelect.Find("Next").GetComponent<Button>();
            next.onClick.AddListener(() => AddCar(1));

            levelPane = playerSelect.Find("Level");

            unlockTip = levelPane.Find("Text").GetComponent<Text>();

            // The callback reads the startButton field when it fires, not now, so assigning that
            // field on the line below is enough for the callback to enable the button.
            new HackButtonHandler(levelPane, () => startButton.interactable = true);

            startButton = GameObject.Find("UI Canvas/ButtonPane/StartButton").GetComponent<Button>();
        }

        /// <summary>
        /// Moves the selected car by step: -1 for Prev, +1 for Next. Any limit on the resulting
        /// number is left to SetCar.
        /// </summary>
        private void AddCar(int step)
        {
            Player player = playerManager.GetPlayer();
            playerManager.SetCar(player.GetCar() + step);

            UpdateUI();
        }

        protected override void UpdateUI(GameEvent gameEvent = null)
        {
            base.UpdateUI(gameEvent);

            Player player = playerManager.GetPlayer();

            // A car counts as unlocked when its number is not above ScoreManager's unlocked car.
            // With unlocked car 2, car 2 enables Start and hides the level pane, while car 3
            // disables Start and shows the tip.
            if (scoreManager.GetCar() >= player.GetCar())
            {
                levelPane.gameObject.SetActive(false);
                startButton.interactable = true;
                return;
            }

            startButton.interactable = false;
            levelPane.gameObject.SetActive(true);
            unlockTip.text = GetUnlockTip(player);
        }

        private string GetUnlockTip(Player player)
        {
            int unlockLevel = scoreManager.GetCarUnlock(player.GetCar());
            string level = scoreManager.GetLevelName(unlockLevel);
            // The localized "unlockLevel" text is followed by the level name in white; a text of
            // "Unlock" and a name of "City" give "Unlock: <color=#FFFFFF>City</color>".
            return languageManager.GetValue("unlockLevel") + string.Format(": <color=#FFFFFF>{0}</color>", level);
        }
    }
}
