/*
 * Shows a level-up pane when LEVEL_UPGRADE is broadcast, filled with the previous and new level
 * names, the total score and the score for the next level. The pane is found and hidden in InitUI
 * and closed by its OK button. Each upgrade refreshes the texts, shows the pane, plays the upgrade
 * sound and restarts the confetti after a short delay through GameTimer.
 */
using Game.Domain;
using Game.Logic;
using Game.Render;
using Game.UI;
using Exp.Domain;
using Exp.Logic;
using Exp.Render;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class UpgradePane : UISupport
    {
        private Transform pane;

        private Text prevLevelText;
        private Text currentLevelText;
        private Text currentScoreText;
        private Text nextScoreText;

        private Button okButton;
        private UIParticle particleSystem;

        private EffectSupport effect;
        private GameTimer gameTimer;
        private LevelManager levelManager;
        private ScoreManager scoreManager;
        private LanguageManager languageManager;

        public UpgradePane()
        {
            effect = BeanFactory.GetBean<EffectSupport>();
            gameTimer = BeanFactory.GetBean<GameTimer>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            scoreManager = BeanFactory.GetBean<ScoreManager>();
            languageManager = BeanFactory.GetBean<LanguageManager>();
            GetGameEventManager().AddListener(ExpGameEvent.LEVEL_UPGRADE, OnUpgrade);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            Transform uiCanvas = GameObject.Find("UI Canvas").transform;

            pane = uiCanvas.Find("UpgradePane");

            Hide(pane);

            InitButtons();

            InitCenterPane();

            particleSystem = pane.Find("ConfettiPane").GetComponent<UIParticle>();
            // Confetti starts stopped, so it appears only after an upgrade.
            particleSystem.Stop();
        }

        private void InitButtons()
        {
            Transform buttonsPane = pane.Find("ButtonsPane");
            okButton = buttonsPane.Find("OkButton").GetComponent<Button>();
            okButton.onClick.AddListener(() => Hide(pane));
        }

        private void InitCenterPane()
        {
            Transform centerPane = pane.Find("CenterPane");

            prevLevelText = centerPane.Find("PrevLevel/Text").GetComponent<Text>();
            currentLevelText = centerPane.Find("CurrentLevel/Text").GetComponent<Text>();
            currentScoreText = centerPane.Find("CurrentScore/Text").GetComponent<Text>();
            nextScoreText = centerPane.Find("NextScore/Text").GetComponent<Text>();
        }

        private void OnUpgrade(GameEvent gameEvent)
        {
            UpdateStatus();

            Show(pane, true);
            effect.AddSound(EffectStore.AUDIO_UPGRADE);
            // Stopping first halts any confetti still running from an earlier upgrade; the
            // GameTimer callback plays it again 0.5 seconds later.
            particleSystem.Stop();
            gameTimer.AddCallback(()=>particleSystem.Play(),0.5f);
        }

        private void UpdateStatus()
        {
            // For level 3, the pane shows level 2's name as previous, level 3's name as current,
            // the total score, and GetLevelScore(3) as the score to reach.
            int level = scoreManager.GetLevel();
            prevLevelText.text = scoreManager.GetLevelName(level - 1);
            currentLevelText.text = scoreManager.GetLevelName(level);

            currentScoreText.text = scoreManager.GetScoreTotal().ToString();
            nextScoreText.text = scoreManager.GetLevelScore(level).ToString();
        }
    }
}
