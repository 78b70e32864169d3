/*
 * Runs the title screen. It wires the start, exit, setting, comment and share buttons, shows the
 * version and channel, and fills in the total score and level name. Opening settings, comments or
 * the level gallery hides the button pane, broadcasts the matching show event and pauses the game
 * timer. SHOW_INTRO_MENU and GAME_RESUME bring the buttons back and resume a paused timer. If the
 * event carries data, that data is instead rebroadcast as an event name, which lets a closing pane
 * redirect elsewhere.
 */
using System;
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using Game.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class IntroMenuUI : UISupport
    {
        private Transform buttonPane;
        private GameTimer gameTimer;
        private ScoreManager scoreManager;
        private LevelManager levelManager;

        public IntroMenuUI()
        {
            gameTimer = BeanFactory.GetBean<GameTimer>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            scoreManager = BeanFactory.GetBean<ScoreManager>();
            GetGameEventManager().AddListener(ExpGameEvent.SHOW_INTRO_MENU, OnShow);
            // Both events go to OnShow, which treats non-null data as the name of an event.
            GetGameEventManager().AddListener(GameEvent.GAME_RESUME, OnShow);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            var ui = GameObject.Find("UI Canvas").transform;
            InitButtons(ui);
            InitVersion(ui);
            InitLabels(ui);
        }
        private void InitVersion(Transform ui)
        {
            var version = ui.Find("Version").GetComponent<Text>();
            // The label is the application version prefixed with V, then a space and the channel.
            version.text = "V" + Application.version + " " + Channel.GetChannel();
        }


        private void InitButtons(Transform ui)
        {
            buttonPane = ui.Find("ButtonPane");
            var startButton = buttonPane.Find("StartButton").GetComponent<Button>();
            startButton.onClick.AddListener(StartGame);
            var exitButton = buttonPane.Find("ExitButton").GetComponent<Button>();
            exitButton.onClick.AddListener(ExitGame);
            var settingButton = buttonPane.Find("SettingButton").GetComponent<Button>();
            settingButton.onClick.AddListener(ShowSetting);
            var commentButton = buttonPane.Find("CommentButton").GetComponent<Button>();
            commentButton.onClick.AddListener(ShowComment);
            var shareButton = buttonPane.Find("ShareButton").GetComponent<Button>();
            shareButton.onClick.AddListener(Share);
        }

        private void InitLabels(Transform ui)
        {
            var scoreText = ui.Find("ScoreLabel/Text").GetComponent<Text>();
            scoreText.text = scoreManager.GetScoreTotal().ToString();
            var levelText = ui.Find("LevelLabel/Text").GetComponent<Text>();
            levelText.text = scoreManager.GetLevelName();
            var levelButton = ui.Find("LevelLabel").GetComponent<Button>();
            // The level and score labels both open the gallery.
            levelButton.onClick.AddListener(ShowLevelGallery);
            var scoreButton = ui.Find("ScoreLabel").GetComponent<Button>();
            scoreButton.onClick.AddListener(ShowLevelGallery);
        }

        private void ExitGame()
        {
            Application.Quit();
        }

        private void ShowComment()
        {
            ShowPane(ExpGameEvent.SHOW_COMMENT);
        }
        
        private void Share()
        {
            // Shares fixed text and a link, and the callback logs the result and the chosen app.
            new NativeShare()
                .SetText("刺猬快递公司")
                .SetUrl("https://www.taptap.com/app/APP_ID")
                .SetCallback((result, shareTarget) => Debug.Log("Share result: " + result + ", selected app: " + shareTarget))
                .Share();

        }

        private void StartGame()
        {
            // Loads the game level directly, without hiding the buttons or pausing as the
            // pane-opening buttons do.
            levelManager.LoadGameLevel();
        }
        
        private void ShowSetting()
        {
            ShowPane(ExpGameEvent.SHOW_SETTING);
        }

        private void ShowLevelGallery()
        {
            ShowPane(ExpGameEvent.SHOW_LEVEL_GALLERY);
        }    

        /// <summary>
        /// Each pane opens the same way: hide the buttons, announce the pane, then pause the timer.
        /// </summary>
        private void ShowPane(string eventType)
        {
            Hide(buttonPane);
            GetGameEventManager().Broadcast(eventType);
            gameTimer.Pause();
        }

        private void OnShow(GameEvent gameEvent = null)
        {
            // With data, such as a redirect passed by a closing pane, the named event is broadcast
            // and the buttons stay hidden; null data restores them.
            if (gameEvent != null)
            {
                if (gameEvent.Data != null)
                {
                    GetGameEventManager().Broadcast(gameEvent.Data as string);
                    return;
                }
            }
            Show(buttonPane);
            // Resumes only if paused, which undoes the pause from ShowPane.
            if (gameTimer.HasPaused())
            {
                gameTimer.Resume();
            }
        }
    }
}
