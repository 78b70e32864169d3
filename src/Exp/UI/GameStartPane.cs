/*
 * Shows the pane before the level starts, with the player's health, finger and time counts, and
 * starts the level from it. It stays hidden at setup until the guide has been marked as shown; in
 * that case the guide's close button starts the level instead. A rewarded ad doubles all three
 * counts and refreshes the labels. An ad that closes without reward re-enables the button.
 */
using Exp.Domain;
using Exp.Logic;
using Exp.Render;
using Game.Domain;
using Game.Logic;
using Game.Render;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class GameStartPane : UISupport
    {
        private Transform pane;
        private Text titleText;
        private Text hpText;
        private Text fingerText;
        private Text timeText;
        private Button startButton;
        private Button returnButton;
        private Button adButton;
        private Text adTip;
        private EffectSupport effect;
        private LevelManager levelManager;
        private ScoreManager scoreManager;
        private LanguageManager languageManager;
        private IPlayerManager playerManager;
        private AdManager adManager;

        public GameStartPane()
        {
            effect = BeanFactory.GetBean<EffectSupport>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            scoreManager = BeanFactory.GetBean<ScoreManager>();
            languageManager = BeanFactory.GetBean<LanguageManager>();
            adManager = BeanFactory.GetBean<AdManager>();
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            // Registered at construction; OnAdClose ignores the event while this pane is hidden,
            // because GameFinishPane reacts to the same event.
            GetGameEventManager().AddListener(ExpGameEvent.AD_CLOSE, OnAdClose);
        }
        protected override void InitUI(GameEvent gameEvent = null)
        {
            var ui = GameObject.Find("UI Canvas").transform;
            pane = ui.Find("GameStartPane");
            // Buttons are wired before InitCenterPane, which looks up the labels and then calls
            // UpdateStatus.
            InitButtons();
            InitCenterPane();
            InitTitle();
            // Reads the key GuidePane writes; a stored 0 means the guide is not yet marked shown,
            // so this pane stays hidden.
            if (PlayerPrefs.GetInt(GuidePane.HAS_SHOW_KEY, 0) == 0) 
            {
                Hide(pane);
            } else {
                Show(pane);
            }
        }

        private void InitTitle()
        {
            titleText = pane.Find("Title/Text").GetComponent<Text>();
            titleText.text = scoreManager.GetLevelName();
        }

        private void InitButtons()
        {
            var buttonPane = pane.Find("ButtonsPane");
            startButton = buttonPane.Find("StartButton").GetComponent<Button>();
            startButton.onClick.AddListener(StartGame);
            returnButton = buttonPane.Find("ExitButton").GetComponent<Button>();
            returnButton.onClick.AddListener(levelManager.IntroMenu);
        }

        private void StartGame()
        {
            Hide(pane);
            effect.AddSound(EffectStore.AUDIO_ENGINE);
            levelManager.Start();
        }

        private void InitCenterPane()
        {
            var centerPane = pane.Find("CenterPane");
            hpText = centerPane.Find("Hp/Value").GetComponent<Text>();
            fingerText = centerPane.Find("Finger/Value").GetComponent<Text>();
            timeText = centerPane.Find("Time/Value").GetComponent<Text>();
            var adPane = centerPane.Find("Ad");
            adButton = adPane.GetComponent<Button>();
            adButton.onClick.AddListener(ShowAd);
            adTip = adPane.Find("Tip").GetComponent<Text>();
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            var player = playerManager.GetPlayer();
            // Health is truncated for display; for example, 7.8 shows as 7.
            hpText.text = ((int)player.Health).ToString();
            fingerText.text = player.GetFingerNum().ToString();
            timeText.text = player.GetTimeNum().ToString();
        }    

        private void ShowAd()
        {
            adButton.interactable = false;
            adManager.ShowAd();
        }
        
        private void OnAdClose(GameEvent gameEvent)
        {
            if (!IsVisible(pane)) 
            {
                return;
            }
            if ((bool)gameEvent.Data)
            {
                adButton.interactable = false;
                adTip.text = languageManager.GetValue("adReward");
                var player = playerManager.GetPlayer();
                // Doubles each stat in place; for example, health 5, fingers 2 and time 3 become
                // 10, 4 and 6.
                player.Health = player.Health * 2;
                player.SetFingerNum(player.GetFingerNum() * 2);
                player.SetTimeNum(player.GetTimeNum() * 2);
                // The labels are refreshed from the player after the change.
                UpdateStatus();
                effect.AddSound(EffectStore.AUDIO_GOODS_SEND);
            }
            else
            {
                adTip.text = languageManager.GetValue("adPropDouble");
                adButton.interactable = true;
            }
        }
    }
}
