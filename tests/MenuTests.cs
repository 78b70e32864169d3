/*
 * Drives the intro menu through the Play harness: each test clicks, slides or picks UI elements by
 * path and checks the look output, stored PlayerPrefs and shared beans. Privacy consent decides
 * what a run shows first, so tests on the menu itself start from Play.Menu(), while the privacy
 * tests build Play directly to see the consent pane. Several tests build a second Play to check
 * what a later run restores from stored preferences.
 */
using System.Text.RegularExpressions;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    // The intro menu.
    public class MenuTests
    {
        /// <summary>
        /// Pane paths under UI Canvas; START is the start button's look line, so " (not
        /// interactable)" after it marks a locked car.
        /// </summary>
        private const string PV = "PrivacyPane/CenterPane/";
        private const string SET = "SettingPane/CenterPane/";
        private const string VL = SET + "VLayout/";
        private const string START = "ButtonPane/StartButton: button";

        // A later run on the menu, privacy accepted, with this total score remembered.
        private static Play Later(int score)
        {
            // The score is stored after the first Play and before the second starts, so the second
            // run's menu reads it on load; the 2 s wait gets past the splash into the menu.
            Play.Menu();
            PlayerPrefs.SetInt("scoreTotal", score);
            Play play = new Play(false);
            play.Do("wait 2");
            return play;
        }

        private static string C(string path)
        {
            // C("X") gives the click command for UI Canvas/X.
            return "click UI Canvas/" + path;
        }

        private static GameStatus Status()
        {
            return BeanFactory.GetBean<LevelManager>().GetStatus();
        }

        [Fact]
        public void PrivacyConsent()
        {
            Play play = new Play();
            // Accept is clicked before the box is ticked; the button is disabled, so the pane
            // stays and the menu does not start.
            string shown = play.Do("wait 2", "look", C(PV + "AcceptButton"), "look");
            Assert.Contains(PV + "ReadToggle: toggle off", shown);
            Assert.Contains(PV + "AcceptButton (not interactable)", shown);
            Assert.NotEqual(GameStatus.RUNNING, Status());
            // Ticking the box enables Accept. Accepting hides the pane, logs the begin event,
            // starts the music and sets the status to RUNNING.
            string accepted = play.Do(C(PV + "ReadToggle"), C(PV + "AcceptButton"), "wait 0.1", "look");
            Assert.DoesNotContain(PV + "ReadToggle:", accepted);
            Assert.Contains("TalkingData: OnBegin", accepted);
            Assert.Contains("GameController: audio BgMusic", accepted);
            Assert.Equal(GameStatus.RUNNING, Status());
            // The next run remembers it: no pane, the menu starts.
            string next = new Play(false).Do("wait 2", "look");
            Assert.DoesNotContain(PV + "ReadToggle:", next);
            Assert.Contains("TalkingData: OnBegin", next);
            Assert.Equal(GameStatus.RUNNING, Status());
            // A Play built with true shows the pane again, and Reject quits the application.
            new Play(true).Do("wait 2", C(PV + "RejectButton"));
            Assert.True(Engine.Quit);
        }

        [Fact]
        public void PrivacyAndUserPages()
        {
            Play play = new Play();
            // Each footer link opens a web view inside the privacy pane, and its close button
            // removes the view again.
            string privacy = play.Do("wait 2", C(PV + "Content/Footer/Privacy"), "look");
            Assert.Contains("PrivacyPane/BrowserPane/WebView: web Privacy Policy", privacy);
            string closed = play.Do(C("PrivacyPane/BrowserPane/CloseButton"), "look");
            Assert.DoesNotContain("BrowserPane/CloseButton:", closed);
            Assert.DoesNotContain("WebView: web", closed);
            string user = play.Do(C(PV + "Content/Footer/User"), "look");
            Assert.Contains("PrivacyPane/BrowserPane/WebView: web Terms of Use", user);
        }

        [Fact]
        public void MenuLabels()
        {
            // With 1500 stored, the labels show the version text, that score and the rank name
            // that goes with it.
            string shown = Later(1500).Do("look");
            Assert.Contains("UI Canvas/Version: text \"V1.0 test\"", shown);
            Assert.Contains("ScoreLabel/Text: text \"1500\"", shown);
            Assert.Contains("LevelLabel/Text: text \"熟练工\"", shown);
        }

        [Fact]
        public void StartLoadsTheLevel()
        {
            Assert.Contains("scene: GameLevel", Play.Menu().Do(C("ButtonPane/StartButton"), "wait 0.1", "look"));
        }

        [Fact]
        public void CarSelect()
        {
            Play play = Play.Menu();
            // Next moves from car 1 to car 2, stores the choice, swaps the model's animator
            // controller and plays a sound. Car 2 is locked, so start is disabled and the rank
            // that unlocks it is shown.
            string locked = play.Do(C("PlayerSelect/Next"), "look");
            Assert.Equal(2, PlayerPrefs.GetInt("playerCar"));
            Animator car = GameObject.Find("Player/Model").GetComponent<Animator>();
            Assert.Same(Resources.Load<RuntimeAnimatorController>("Environment/Player/2/Animator Controller"), car.runtimeAnimatorController);
            Assert.Contains("Effects/Audio_UIForward: audio one-shot", locked);
            Assert.Contains(START + " (not interactable)", locked);
            Assert.Contains("PlayerSelect/Level/Text: text \"Unlocks at rank: <color=#FFFFFF>小快手</color>\"", locked);
            // 2 → 1 → 4 → 1: both ends wrap.
            play.Do(C("PlayerSelect/Prev"), C("PlayerSelect/Prev"));
            Assert.Equal(4, PlayerPrefs.GetInt("playerCar"));
            // Car 1 is free, so start is enabled and the unlock text is hidden.
            string free = play.Do(C("PlayerSelect/Next"), "look");
            Assert.Equal(1, PlayerPrefs.GetInt("playerCar"));
            Assert.DoesNotContain(START + " (not", free);
            Assert.DoesNotContain("PlayerSelect/Level:", free);
        }

        [Fact]
        public void HiddenUnlock()
        {
            Play play = Play.Menu();
            string level = C("PlayerSelect/Level");
            // On locked car 2, four clicks on the unlock text leave start disabled; the fifth
            // enables it.
            Assert.Contains(START + " (not", play.Do(C("PlayerSelect/Next"), level, level, level, level, "look"));
            Assert.DoesNotContain(START + " (not", play.Do(level, "look"));
        }

        [Fact]
        public void Settings()
        {
            Play play = Play.Menu();
            // Opening settings hides the start button and pauses the game timer, and closing
            // undoes both.
            string open = play.Do(C("ButtonPane/SettingButton"), "look");
            Assert.Contains(SET + "CloseButton: button", open);
            Assert.DoesNotContain(START, open);
            Assert.True(BeanFactory.GetBean<GameTimer>().HasPaused());
            string closed = play.Do(C(SET + "CloseButton"), "look");
            Assert.DoesNotContain(SET + "CloseButton:", closed);
            Assert.Contains(START, closed);
            Assert.False(BeanFactory.GetBean<GameTimer>().HasPaused());
            // A pane with its own Canvas is hidden by turning the Canvas off, and shown again.
            Canvas canvas = GameObject.Find("UI Canvas").transform.Find("SettingPane").gameObject.AddComponent<Canvas>();
            // With a Canvas of its own on the pane, closing turns that Canvas off and opening
            // turns it back on.
            play.Do(C("ButtonPane/SettingButton"), C(SET + "CloseButton"));
            Assert.False(canvas.enabled);
            play.Do(C("ButtonPane/SettingButton"));
            Assert.True(canvas.enabled);
        }

        [Fact]
        public void Volume()
        {
            Play play = Play.Menu();
            // Sliding to 0.5 sets the mixer's master level to -12.13 dB, stores 0.5 and plays a UI
            // sound.
            string slid = play.Do(C("ButtonPane/SettingButton"), "slide UI Canvas/" + VL + "SoundControl/Slider 0.5", "wait 0.2", "look");
            Assert.True(Resources.Load<AudioMixer>("Audio/MainAudioMixer").GetFloat("MasterVolume", out float db));
            Assert.Equal(-12.13, db, 2);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVolume"));
            Assert.Contains("SoundControl/Slider: audio UIForward", slid);
            // A later run gives the mixer the remembered effects and music volumes too.
            PlayerPrefs.SetFloat("SFXVolume", 0.5f);
            PlayerPrefs.SetFloat("MusicVolume", 0.5f);
            // The 2 s wait lets the new run apply the stored volumes to the mixer before the test
            // reads them.
            new Play(false).Do("wait 2");
            AudioMixer mixer = Resources.Load<AudioMixer>("Audio/MainAudioMixer");
            Assert.True(mixer.GetFloat("SFXVolume", out db));
            Assert.Equal(-12.13, db, 2);
            Assert.True(mixer.GetFloat("MusicVolume", out db));
            Assert.Equal(-12.13, db, 2);
        }

        [Fact]
        public void Language()
        {
            Play play = Play.Menu();
            string pick = "pick UI Canvas/" + VL + "LanguageControl/Dropdown ";
            // Option 1 stores zh_CN and reloads the level names in Chinese, which also changes the
            // locked car's unlock text; option 0 stores en and brings the English names back.
            string chinese = play.Do(C("ButtonPane/SettingButton"), pick + "1", C(SET + "CloseButton"), C("PlayerSelect/Next"), "look");
            Assert.Equal("zh_CN", PlayerPrefs.GetString("language"));
            Assert.Equal("新手上路", BeanFactory.GetBean<LevelManager>().GetLevels()[0].Name);
            Assert.Contains("Level/Text: text \"解锁等级: ", chinese);
            play.Do(C("ButtonPane/SettingButton"), pick + "0");
            Assert.Equal("en", PlayerPrefs.GetString("language"));
            Assert.Equal("Rookie Run", BeanFactory.GetBean<LevelManager>().GetLevels()[0].Name);
        }

        [Fact]
        public void ClearCache()
        {
            Play play = Play.Menu();
            PlayerPrefs.SetInt("scoreTotal", 500);
            // Clearing the cache wipes stored values, privacy consent and score among them, then
            // restarts the intro scene, which shows the privacy pane again with a score of 0.
            string after = play.Do(C("ButtonPane/SettingButton"), C(VL + "DevControl/CleanCache"), "wait 0.1", "look");
            Assert.Equal(0, PlayerPrefs.GetInt("privacy_accept"));
            Assert.Contains("scene start : IntroMenu", after);
            Assert.Contains(PV + "ReadToggle: toggle off", after);
            Assert.Contains("ScoreLabel/Text: text \"0\"", after);
        }

        [Fact]
        public void GuideAndPrivacyFromSettings()
        {
            Play play = Play.Menu();
            // The guide opened from settings replaces the settings pane, and closing it returns to
            // the menu, not to settings.
            string guide = play.Do(C("ButtonPane/SettingButton"), C(VL + "UserControl/UserGuide"), "look");
            Assert.Contains("GuidePane/CloseButton: button", guide);
            Assert.DoesNotContain(SET + "CloseButton:", guide);
            string back = play.Do(C("GuidePane/CloseButton"), "look");
            Assert.DoesNotContain("GuidePane/CloseButton:", back);
            Assert.Contains(START, back);
            string privacy = play.Do(C("ButtonPane/SettingButton"), C(VL + "UserControl/PrivacyPolicy"), "look");
            // Privacy policy in settings opens the consent pane again with its Accept button.
            Assert.Contains(PV + "AcceptButton: button", privacy);
        }

        [Fact]
        public void Comment()
        {
            Play play = Play.Menu();
            string shown = play.Do(C("ButtonPane/CommentButton"), "look");
            Assert.Contains("CommentPane/CenterPane/GoButton: button", shown);
            Assert.DoesNotContain(START, shown);
            // Go opens the app's store page and closes the pane; Close only closes it and opens
            // nothing.
            string went = play.Do(C("CommentPane/CenterPane/GoButton"), "look");
            Assert.Contains("OpenURL: https://www.taptap.com/app/APP_ID", went);
            Assert.DoesNotContain("GoButton:", went);
            Assert.Contains(START, went);
            string closed = play.Do(C("ButtonPane/CommentButton"), C("CommentPane/CenterPane/CloseButton"), "look");
            Assert.DoesNotContain("GoButton:", closed);
            Assert.DoesNotContain("OpenURL", closed);
            Assert.Contains(START, closed);
        }

        [Fact]
        public void Share()
        {
            // Sharing hands a text and the app's page to the native share sheet and logs the
            // result the sheet reports.
            string shared = Play.Menu().Do(C("ButtonPane/ShareButton"));
            Assert.Contains("NativeShare: text=刺猬快递公司 url=https://www.taptap.com/app/APP_ID", shared);
            Assert.Contains("Share result: Shared, selected app: StandInShareSheet", shared);
        }

        [Fact]
        public void LevelGallery()
        {
            Play play = Later(1500);
            string gallery = play.Do(C("ScoreLabel"), "look");
            // Both the score label and the level label open the gallery, which shows the stored
            // score and the rank it reaches.
            Assert.Contains("LevelGallery/CenterPane/Score/Value: text \"1500\"", gallery);
            Assert.Contains("LevelGallery/CenterPane/Title/Text: text \"熟练工\"", gallery);
            Assert.DoesNotContain(START, gallery);
            string back = play.Do(C("LevelGallery/CenterPane/CloseButton"), "look");
            Assert.DoesNotContain("LevelGallery/CenterPane/CloseButton:", back);
            Assert.Contains(START, back);
            Assert.Contains("LevelGallery/CenterPane/CloseButton: button", play.Do(C("LevelLabel"), "look"));
        }

        [Fact]
        public void Exit()
        {
            string after = Play.Menu().Do(C("ButtonPane/ExitButton"), "look");
            Assert.True(Engine.Quit);
            // The log has no "> look" entry, so the command after the quit leaves no trace.
            Assert.DoesNotContain("> look", after);
        }

        [Fact]
        public void MenuBackground()
        {
            string shown = Play.Menu().Do("wait 0.5", "look");
            Assert.Contains("Player/Model: sprite Car", shown);
            Assert.Contains("Road/0: sprite Road", shown);
            Assert.Contains("Road/1: sprite Road", shown);
            // The menu shows exactly four homes, none with goods or a popover.
            Assert.Equal(4, Regex.Matches(shown, @"Homes/\d+/Model: sprite Home").Count);
            Assert.DoesNotMatch(@"Homes/\d+/(Goods|Popover):", shown);
        }
    }
}
