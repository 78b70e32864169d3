/*
 * Shows the results pane after a loss. When the event arrives it fills in the level name, the
 * delivered count and three history ranks straight away. Half a second later it reveals the pane
 * and counts the score up from zero with sound. The `result` snapshot taken on finish is read by
 * both the delayed reveal and the ad handler, so the finish event must come before either of them.
 * A rewarded ad adds the score again and animates from the old score to double it; an ad that
 * closes without reward re-enables the ad button.
 */
using System.Collections.Generic;
using Coffee.UIExtensions;
using DG.Tweening;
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
    public class GameFinishPane : UISupport
    {
        private Transform pane;
        private Text sendText;
        private Text scoreText;
        private Text titleText;
        private IList<Text> rankTexts;
        private Button resetButton;
        private Button returnButton;
        private Button adButton;
        private Text adTip;
        private UIParticle particleSystem;
        private EffectSupport effect = BeanFactory.GetBean<EffectSupport>();
        private GameTimer gameTimer = BeanFactory.GetBean<GameTimer>();
        private LevelManager levelManager = BeanFactory.GetBean<LevelManager>();
        private ScoreManager scoreManager = BeanFactory.GetBean<ScoreManager>();
        private LanguageManager languageManager = BeanFactory.GetBean<LanguageManager>();
        private AdManager adManager = BeanFactory.GetBean<AdManager>();
        /// <summary>
        /// Snapshot of the last level's result; it is null until the first GAME_LOSE and is read
        /// later by ShowPane and OnAdClose.
        /// </summary>
        private LevelResult result;

        public GameFinishPane()
        {
            // Registered at construction, but the handlers use widgets that InitUI looks up, so
            // they rely on InitUI having run before these events fire.
            GetGameEventManager().AddListener(GameEvent.GAME_LOSE, OnFinish);
            GetGameEventManager().AddListener(ExpGameEvent.AD_CLOSE, OnAdClose);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            var ui = GameObject.Find("UI Canvas").transform;
            pane = ui.Find("GameFinishPane");
            // Starts hidden; ShowPane is the only place here that reveals it.
            Hide(pane);
            InitButtons();
            InitScorePane();
            titleText = pane.Find("Title/Text").GetComponent<Text>();
            particleSystem = pane.Find("ConfettiPane").GetComponent<UIParticle>();
            // Stopped at setup so the confetti does not play while the pane is hidden.
            particleSystem.Stop();
        }

        private void InitButtons()
        {
            var buttonPane = pane.Find("ButtonsPane");
            resetButton = buttonPane.Find("ResetButton").GetComponent<Button>();
            resetButton.onClick.AddListener(levelManager.Reset);
            returnButton = buttonPane.Find("MainMenuButton").GetComponent<Button>();
            returnButton.onClick.AddListener(levelManager.IntroMenu);
        }

        private void InitScorePane()
        {
            var scorePane = pane.Find("ScorePane");
            sendText = scorePane.Find("Send/Value").GetComponent<Text>();
            scoreText = scorePane.Find("Score/Value").GetComponent<Text>();
            rankTexts = new List<Text>();
            // Exactly three rank slots, which UpdateStatus fills from the history list by index.
            rankTexts.Add(scorePane.Find("Rank/Item1/Value").GetComponent<Text>());
            rankTexts.Add(scorePane.Find("Rank/Item2/Value").GetComponent<Text>());
            rankTexts.Add(scorePane.Find("Rank/Item3/Value").GetComponent<Text>());
            var adPane = scorePane.Find("Ad");
            adButton = adPane.GetComponent<Button>();
            adButton.onClick.AddListener(ShowAd);
            adTip = adPane.Find("Tip").GetComponent<Text>();
        }

        private void OnFinish(GameEvent gameEvent)
        {
            UpdateStatus();
            // The pane appears 0.5 s after the event; the text is filled first so it is already
            // correct when shown.
            gameTimer.AddCallback(ShowPane, 0.5f, false);
        }

        private void UpdateStatus()
        {
            result = scoreManager.GetResult();
            // The score starts at 0 and is counted up later by AnimateScore, while the delivered
            // count is shown in full at once.
            scoreText.text = FormatScore(0);
            sendText.text = FormatScore(result.Right);
            titleText.text = scoreManager.GetLevelName();
            var hist = scoreManager.GetHist();
            for (var i = 0; i < rankTexts.Count; i++)
            {
                // A history shorter than the slot count leaves the extra slots as "--"; for
                // example, two entries fill slots 1 and 2 and slot 3 shows "--".
                if (hist.Count > i)
                {
                    rankTexts[i].text = hist[i].Right.ToString();
                }
                else
                {
                    rankTexts[i].text = "--";
                }

            }
        }

        private void ShowPane()
        {
            Show(pane, true);
            effect.AddSound(EffectStore.AUDIO_FINISH);
            // Starting from zero also makes AnimateScore wait for the finish sound before
            // counting.
            AnimateScore(0, result.Score);
        }

        private void AnimateScore(int start, int end)
        {
            var sequence = DOTween.Sequence();
            if (0 == start)
            {
                // Only on a count from zero, it waits one second less than the finish clip, so
                // counting starts just before that clip ends; a 3 s clip gives a 2 s wait.
                sequence.AppendInterval(EffectStore.AUDIO_FINISH.length - 1);
            }
            // Shared by the two callbacks so the sound started before the tween can be removed
            // after it.
            GameObject scoreSound = null;
            sequence.AppendCallback(() => {
                scoreSound = effect.AddSound(EffectStore.AUDIO_SCORE_CHANGE, null, 1f, -1f);
            });
            // Tweens a float from start to end over one second and writes its truncated value at
            // each step; for example, 0 to 150 ends showing 150.
            sequence.Append(DOTween.To((value)=>{
                scoreText.text = FormatScore((int)value);
            }, start, end, 1.0f));
            sequence.AppendCallback(() => {
                effect.RemoveEffect(scoreSound);
            });
            sequence.AppendInterval(0.5f);
            sequence.AppendCallback(() => {
                effect.AddSound(EffectStore.AUDIO_SHOW_STAR);
                // The upgrade check runs only after the count finishes, and the title is re-read
                // so a level change shows.
                scoreManager.CheckUpgrade();
                titleText.text = scoreManager.GetLevelName();
            });
        }

        private void ShowAd()
        {
            // Disabled before the ad so it cannot be tapped twice; OnAdClose re-enables it only on
            // the no-reward branch.
            adButton.interactable = false;
            adManager.ShowAd();
        }

        private void OnAdClose(GameEvent gameEvent)
        {
            // GameStartPane listens to the same event, so a hidden pane ignores it and only the
            // visible pane reacts.
            if (!IsVisible(pane)) 
            {
                return;
            }
            // Data is cast to bool; true takes the reward branch.
            if ((bool)gameEvent.Data)
            {
                adButton.interactable = false;
                adTip.text = languageManager.GetValue("adReward");
                // Adds the score a second time, then animates from the score to twice the score;
                // for example, 120 counts to 240 with no finish-clip wait, because the start is
                // non-zero.
                scoreManager.Add(result.Score);
                AnimateScore(result.Score, result.Score * 2);
            }
            else
            {
                adTip.text = languageManager.GetValue("adScoreDouble");
                adButton.interactable = true;
            }
        }

        /// <summary>
        /// Takes object so both int results and tween values print through the same interpolation.
        /// </summary>
        private string FormatScore(object value)
        {
            return $"{value}";
        }
    }
}
