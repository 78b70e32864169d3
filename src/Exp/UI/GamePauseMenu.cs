/*
 * Runs the in-level pause menu. The pause button shows the menu, broadcasts a UI click and pauses
 * the game timer; Resume hides it, broadcasts UI back and resumes the timer. Reset hands straight
 * to the level manager. Main Menu saves scores before leaving. The title is built once at setup
 * from the current level's name.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Logic;
using Game.Domain;
using Game.UI;
using Exp.Logic;
using Exp.Render;
using Game.Render;

namespace Exp.UI
{
    public class GamePauseMenu : UISupport
    {
        private Transform menu;
        private Button resumeButton;
        private LevelManager levelManager;
        private GameTimer gameTimer;
        private LanguageManager languageManager;
        private ScoreManager scoreManager;

        public GamePauseMenu()
        {
            gameTimer = BeanFactory.GetBean<GameTimer>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            languageManager = BeanFactory.GetBean<LanguageManager>();
            scoreManager = BeanFactory.GetBean<ScoreManager>();
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            var ui = GameObject.Find("UI Canvas").transform;
            var openButton = ui.Find("PauseButton").GetComponent<Button>();
            // The open button sits on the canvas outside the menu, so it stays usable while the
            // menu is hidden.
            openButton.onClick.AddListener(ShowMenu);
            menu = ui.Find("GamePauseMenu");
            Hide(menu);
            InitTitle();
            InitButtons();
        }

        private void InitTitle()
        {
            var titleText = menu.Find("Title").GetComponent<Text>();
            // Built once in InitUI, so the title shows the level that was current at that time.
            titleText.text = languageManager.GetValue("mission") + " " + levelManager.GetCurrentLevel().Name;
        }

        private void InitButtons()
        {
            var buttonPane = menu.Find("ButtonsPane");
            resumeButton = buttonPane.Find("ResumeButton").GetComponent<Button>();
            resumeButton.onClick.AddListener(HideMenu);
            var resetButton = buttonPane.Find("ResetButton").GetComponent<Button>();
            resetButton.onClick.AddListener(levelManager.Reset);
            var returnButton = buttonPane.Find("MainMenuButton").GetComponent<Button>();
            returnButton.onClick.AddListener(BackHome);
        }    

        private void ShowMenu()
        {
            Show(menu);
            GetGameEventManager().Broadcast(GameEvent.UI_CLICK);
            // This pause is undone only by the Resume in HideMenu; Reset and Main Menu leave
            // without calling it.
            gameTimer.Pause();
        }

        private void HideMenu()
        {
            Hide(menu);
            GetGameEventManager().Broadcast(GameEvent.UI_BACK);
            gameTimer.Resume();
        }

        private void BackHome()
        {
            // Scores are saved before the switch to the intro menu.
            scoreManager.Save();
            levelManager.IntroMenu();
        }
    }
}
