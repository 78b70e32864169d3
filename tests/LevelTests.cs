/*
 * Drives the level scene through the Play harness and checks what the player sees and what the
 * game stores. Each test starts from Play.Level() or Play.Menu(), sends command strings to Do
 * (click, tap, wait, look) and matches the returned log text against expected lines built from
 * pane paths. Helpers read live objects through BeanFactory beans, so tests can also check the
 * courier, the homes and the level status directly, and can set health or prop counts to force a
 * case. Deliver and Lose build the common multi-step paths on top of NextHome, which picks the
 * lowest home not yet reached.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Paths of the level's UI panes as they appear in look output; each ends in a slash so a
        /// child name can be appended.
        /// </summary>
        private const string UI = "UI Canvas/";
        private const string START = UI + "GameStartPane/";
        private const string FINISH = UI + "GameFinishPane/";
        private const string UP = UI + "UpgradePane/CenterPane/";
        private const string PAUSE = UI + "GamePauseMenu/ButtonsPane/";

        /// <summary>
        /// Fetches a shared instance from BeanFactory; the properties below read live game state
        /// through it, so each read sees the current value.
        /// </summary>
        private static T Bean<T>() => BeanFactory.GetBean<T>();

        private static Player Courier => Bean<IPlayerManager>().GetPlayer();

        private static GameStatus Status => Bean<LevelManager>().GetStatus();

        // The home the courier reaches next.
        private static Home NextHome => Bean<HomeManager>().GetAgents().Where(h => !h.IsArrived()).OrderBy(h => h.Position.y).First();

        // Taps until the bubble shows the next home's goods (or not, when wrong), drives there and
        // looks.
        private static string Deliver(Play play, bool right)
        {
            Home home = NextHome;
            string log = "";
            // Each tap changes the courier's goods. The loop stops once the match with the home's
            // goods equals right, or after 20 taps, so goods that never reach the wanted match
            // cannot hang the test.
            for (int i = 0; i < 20 && (Courier.GetGoods() == home.GetGoods()) != right; i++)
            {
                log += play.Do("tap");
            }
            // Waits in 0.05 s steps, at most 400 of them (20 s of game time), until the home
            // counts as reached.
            for (int i = 0; i < 400 && !home.IsArrived(); i++)
            {
                log += play.Do("wait 0.05");
            }
            // One more step lets the delivery result land before the look. The returned text also
            // holds every tap and wait log, so callers can search it for sounds and messages
            // raised along the way.
            return log + play.Do("wait 0.05", "look");
        }

        // One send (score 5), then a wrong delivery at 1 HP.
        private static string Lose(Play play)
        {
            Deliver(play, true);
            // Health is set directly instead of through failed deliveries, so a single wrong
            // delivery is enough to lose.
            Courier.Health = 1;
            return Deliver(play, false);
        }

        // How far the home moved down while the commands ran.
        private static float Moved(Play play, Home home, params string[] commands)
        {
            float y = home.Position.y;
            play.Do(commands);
            // Homes scroll toward lower y, so a positive result means the home moved; at normal
            // speed one second gives about 1.
            return y - home.Position.y;
        }

        // The y of the sprite at PATH in a look.
        private static float Y(string look, string path)
        {
            // Captures the second number in "sprite NAME at (x, y)". If the path is absent the
            // group is empty and float.Parse throws, failing the test.
            Match m = Regex.Match(look, Regex.Escape(path) + @": sprite \S+ at \([-\d.]+, ([-\d.]+)\)");
            // Invariant culture keeps '.' as the decimal separator whatever the machine's locale.
            return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds a look line for a text element, e.g. Text("A/B", "3") gives A/B: text "3".
        /// </summary>
        private static string Text(string path, string text) => path + ": text \"" + text + "\"";

        [Fact]
        public void GuideFirstThenStartPane()
        {
            Play play = Play.Menu();
            // On the first entry the guide pane covers the start pane, and closing it goes
            // straight to the countdown.
            string s = play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1", "look");
            Assert.Contains(UI + "GuidePane/CloseButton: button", s);
            Assert.DoesNotContain("GameStartPane/", s);
            Assert.Contains("Countdown: timeline playing", play.Do("click " + UI + "GuidePane/CloseButton", "look"));
            // a later entry
            s = play.Do("click " + UI + "PauseButton", "click " + PAUSE + "MainMenuButton", "wait 0.1", "click UI Canvas/ButtonPane/StartButton", "wait 0.1", "look");
            // Once the guide has been shown, later entries skip it and show the start pane with
            // three each of health and both props.
            Assert.DoesNotContain("GuidePane/", s);
            Assert.Contains(Text(START + "Title/Text", "刚入行"), s);
            foreach (string count in new[] { "Hp", "Finger", "Time" })
            {
                Assert.Contains(Text(START + "CenterPane/" + count + "/Value", "3"), s);
            }
            // Exit on the start pane returns to the intro menu; its start button instead begins
            // the countdown with the engine sound and hides the pane.
            Assert.Contains("scene: IntroMenu", play.Do("click " + START + "ButtonsPane/ExitButton", "wait 0.1", "look"));
            s = play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1", "click " + START + "ButtonsPane/StartButton", "look");
            Assert.Contains("Effects/Audio_EngineStart: audio one-shot", s);
            Assert.Contains("Countdown: timeline playing", s);
            Assert.DoesNotContain(START + "ButtonsPane/StartButton: button", s);
        }

        [Fact]
        public void CountdownThenRunning()
        {
            Play play = Play.Menu();
            // At 2.9 s after closing the guide the countdown is still running and no mission-begin
            // event is logged; by 3.1 s the status is RUNNING, the begin event is logged and the
            // background music plays.
            string s = play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1", "click " + UI + "GuidePane/CloseButton", "wait 2.9", "look");
            Assert.Equal(GameStatus.COUNT_DOWN, Status);
            Assert.Contains(UI + "Countdown: timeline playing", s);
            Assert.DoesNotContain("OnBegin mission=Rookie Run", s);
            s = play.Do("wait 0.2", "look");
            Assert.Equal(GameStatus.RUNNING, Status);
            Assert.Contains("TalkingData: OnBegin mission=Rookie Run", s);
            Assert.Contains("GameController: audio BgMusic", s);
        }

        [Fact]
        public void HomesAndRoadScrollAndClockCounts()
        {
            Play play = Play.Level();
            // High health keeps the homes the courier passes with wrong goods during the long
            // waits from ending the run.
            Courier.Health = 99;
            Home first = NextHome;
            string model = "Homes/" + first.ID + "/Model";
            string a = play.Do("look");
            string b = play.Do("wait 1", "look");
            // Homes and the road both move down about one unit per second of game time.
            Assert.Equal(1, Y(a, model) - Y(b, model), 0.05);
            Assert.Equal(1, Y(a, "Road/0") - Y(b, "Road/0"), 0.05);
            // The clock reads 00:04 after the extra second, and the FPS label must read 60 or 61.
            Assert.Contains(Text(UI + "TimeLabel/Text", "00:04"), b);
            Assert.Matches("DebugLabel/Text: text \"FPS: 6[01]\"", b);
            // 16.5 s on, the first home has come round behind the last
            b = play.Do("wait 16.5", "look");
            // Recycling logs a home change with the same id, places the home more than 3.4 units
            // above the fourth agent and shows fresh goods on it.
            Assert.Contains("home change : id=" + first.ID, b);
            Assert.True(first.Position.y > Bean<HomeManager>().GetAgents()[3].Position.y + 3.4f);
            Assert.Contains("Homes/" + first.ID + "/Goods: sprite " + first.GetGoods(), b);
            // the road has moved some 17 units, its two tiles (5.62 high) still stacked in view
            Assert.InRange(System.Math.Min(Y(b, "Road/0"), Y(b, "Road/1")), -7.85, -2.15);
            // The two tiles stay one tile height apart, so they keep covering the view while they
            // wrap.
            Assert.Equal(5.62, System.Math.Abs(Y(b, "Road/0") - Y(b, "Road/1")), 0.05);
            Assert.Contains(Text(UI + "TimeLabel/Text", "00:20"), b);
        }

        [Fact]
        public void TapShowsNextGoods()
        {
            Play play = Play.Level();
            string goods = Courier.GetGoods();
            // A single tap swaps the goods in the bubble and plays the notice sound.
            string s = play.Do("tap", "look");
            Assert.NotEqual(goods, Courier.GetGoods());
            Assert.Contains("Player/Goods: sprite " + Courier.GetGoods() + " at", s);
            Assert.Contains("Effects/Audio_Notice: audio one-shot", s);
        }

        [Fact]
        public void RightAndWrongDeliveries()
        {
            Play play = Play.Level();
            Home first = NextHome;
            string home = "Homes/" + first.ID + "/";
            // A right delivery raises the send count to 1, plays the right sound, logs the send
            // start and hides that home's goods and popover.
            string s = Deliver(play, true);
            Assert.Contains(Text(UI + "SendLabel/Text", "1"), s);
            Assert.Contains("Effects/Audio_Right: audio one-shot", s);
            Assert.Contains("send start", s);
            Assert.DoesNotContain(home + "Goods", s);
            Assert.DoesNotContain(home + "Popover", s);
            // After 0.3 s the home's bucket animator has its received flag set.
            play.Do("wait 0.3");
            Assert.True(first.GetAttr<Animator>("bucketAnimator").GetBool("received"));
            // The path is read before the wrong delivery because NextHome moves on once the home
            // is reached.
            home = "Homes/" + NextHome.ID + "/";
            s = Deliver(play, false);
            // Each wrong delivery costs one health and marks the home with the error sprite;
            // health goes 3, 2, 1, and at 1 the label turns red.
            Assert.Contains(Text(UI + "HpLabel/Text", "2"), s);
            Assert.Contains(home + "Goods: sprite error", s);
            Assert.Contains("Effects/Audio_Error: audio one-shot", s);
            Assert.Contains(Text(UI + "HpLabel/Text", "<color=#FF0000>1</color>"), Deliver(play, false));
        }

        [Fact]
        public void SendsGrantProps()
        {
            Play play = Play.Level();
            string s = "";
            // Right deliveries repeat, up to 40 of them, until a prop message appears. Which prop
            // comes is not fixed, so the expected texts follow the one the message names.
            for (int i = 0; i < 40 && !s.Contains("MsgPane/Title"); i++)
            {
                s = Deliver(play, true);
            }
            Assert.Contains(Text(UI + "MsgPane/Title", "Prop collected"), s);
            string prop = s.Contains("Golden Finger") ? "Finger" : "Time";
            Assert.Contains(Text(UI + "MsgPane/Value", prop == "Finger" ? "Golden Finger" : "Slow Time"), s);
            // The granted prop's count rises from 3 to 4, and the message is gone 2.1 s later.
            Assert.Contains(Text(UI + "PropPane/" + prop + "/Count", "4"), s);
            Assert.DoesNotContain("MsgPane", play.Do("wait 2.1", "look"));
        }

        [Fact]
        public void TimePropHalvesSpeed()
        {
            Play play = Play.Level();
            // High health keeps passive arrivals from ending the run during about 12 s of waiting.
            Courier.Health = 99;
            Home far = Bean<HomeManager>().GetAgents().OrderBy(h => h.Position.y).Last();
            string time = "click " + UI + "PropPane/Time";
            play.Do(time);
            // A use halves the scroll: one second moves 0.5 units instead of 1.
            Assert.Equal(0.5, Moved(play, far, "wait 1"), 0.03);
            // The count started at 3 yet reads 2 after two clicks, so the click made while the
            // effect runs is not spent; the timing below shows it does not extend the effect
            // either.
            Assert.Contains(Text(UI + "PropPane/Time/Count", "2"), play.Do(time, "look"));
            // still halved 8.4 to 9.4 s after the use, over at 10 s
            play.Do("wait 7.3");
            Assert.Equal(0.5, Moved(play, far, "wait 1"), 0.03);
            play.Do("wait 1");
            // About 10 s after the first use, full speed is back.
            Assert.Equal(1, Moved(play, far, "wait 1"), 0.03);
            // With no props left, a click changes neither the speed nor the count.
            Courier.SetTimeNum(0);
            Assert.Equal(1, Moved(play, far, time, "wait 1"), 0.05);
            Assert.Equal(0, Courier.GetTimeNum());
        }

        [Fact]
        public void FingerPropPicksNextHomesGoods()
        {
            Play play = Play.Level();
            string target = NextHome.GetGoods();
            string finger = "click " + UI + "PropPane/Finger";
            // The finger prop sets the courier's goods to those of the next home and spends one
            // prop, 3 to 2.
            string s = play.Do(finger, "look");
            Assert.Equal(target, Courier.GetGoods());
            Assert.Contains("Player/Goods: sprite " + target + " at", s);
            Assert.Contains(Text(UI + "PropPane/Finger/Count", "2"), s);
            Courier.SetFingerNum(0);
            // With none left, after a tap moves the goods away from the target, the click leaves
            // them unmatched and the count at 0.
            play.Do("tap", finger);
            Assert.NotEqual(target, Courier.GetGoods());
            Assert.Equal(0, Courier.GetFingerNum());
        }

        [Fact]
        public void LosingSavesAndShowsFinishPane()
        {
            Play play = Play.Level();
            string s = Lose(play);
            // Losing sets the status, logs the failure event and at once saves the total score and
            // a history entry with one right send.
            Assert.Equal(GameStatus.LOSE, Status);
            Assert.Contains("TalkingData: OnFailed mission=Rookie Run", s);
            Assert.Equal(5, PlayerPrefs.GetInt("scoreTotal"));
            Assert.Contains("\"Right\":1", PlayerPrefs.GetString("scoreHist"));
            // The finish pane comes after a delay: absent at the losing step, shown 0.5 s later.
            Assert.DoesNotContain("GameFinishPane", s);
            s = play.Do("wait 0.5", "look");
            Assert.Contains(Text(FINISH + "ScorePane/Send/Value", "1"), s);
            // The shown score starts at 0 and counts up to 5 within the next 1.5 s; only one rank
            // entry exists, so the second reads --.
            Assert.Contains(Text(FINISH + "ScorePane/Score/Value", "0"), s);
            Assert.Contains(Text(FINISH + "ScorePane/Rank/Item1/Value", "1"), s);
            Assert.Contains(Text(FINISH + "ScorePane/Rank/Item2/Value", "--"), s);
            Assert.Contains(Text(FINISH + "Title/Text", "刚入行"), s);
            Assert.Contains(Text(FINISH + "ScorePane/Score/Value", "5"), play.Do("wait 1.5", "look"));
        }

        [Fact]
        public void PassingAThresholdShowsUpgradePane()
        {
            Play play = Play.Menu();
            // Starting at 199, the one send of Lose brings the total to 204 and crosses a rank
            // threshold, so the upgrade pane shows both ranks, the new total and the next
            // threshold, 1000.
            PlayerPrefs.SetInt("scoreTotal", 199);
            play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1", "click " + UI + "GuidePane/CloseButton", "wait 3.2");
            Lose(play);
            string s = play.Do("wait 3", "look");
            Assert.Contains(Text(UP + "PrevLevel/Text", "刚入行"), s);
            Assert.Contains(Text(UP + "CurrentLevel/Text", "混口饭"), s);
            Assert.Contains(Text(UP + "CurrentScore/Text", "204"), s);
            Assert.Contains(Text(UP + "NextScore/Text", "1000"), s);
            // OK closes the upgrade pane.
            Assert.DoesNotContain(UP, play.Do("click " + UI + "UpgradePane/ButtonsPane/OkButton", "look"));
        }

        [Fact]
        public void FinishAdDoublesScore()
        {
            Play play = Play.Level();
            Lose(play);
            // Watching the ad on the finish pane doubles the stored and the shown score from 5 to
            // 10 and disables the ad button, so it cannot be used twice.
            string s = play.Do("wait 3", "click " + FINISH + "ScorePane/Ad", "wait 2", "look");
            Assert.Contains("AnyThink: loadVideoAd placement=YOUR_PLACEMENT_ID", s);
            Assert.Equal(10, PlayerPrefs.GetInt("scoreTotal"));
            Assert.Contains(Text(FINISH + "ScorePane/Score/Value", "10"), s);
            Assert.Contains(FINISH + "ScorePane/Ad: button (not interactable)", s);
        }

        [Fact]
        public void StartAdDoublesProps()
        {
            Play play = Play.Menu();
            // Marking the guide as shown makes the menu's start button open the start pane
            // directly.
            PlayerPrefs.SetInt("guide_has_show", 1);
            string s = play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1", "click " + START + "CenterPane/Ad", "look");
            Assert.Contains("AnyThink: loadVideoAd placement=YOUR_PLACEMENT_ID", s);
            foreach (string count in new[] { "Hp", "Finger", "Time" })
            {
                // The start-pane ad doubles each starting count from 3 to 6, and the level then
                // begins with those counts.
                Assert.Contains(Text(START + "CenterPane/" + count + "/Value", "6"), s);
            }
            s = play.Do("click " + START + "ButtonsPane/StartButton", "wait 3.2", "look");
            Assert.Contains(Text(UI + "HpLabel/Text", "6"), s);
            Assert.Contains(Text(UI + "PropPane/Finger/Count", "6"), s);
            Assert.Contains(Text(UI + "PropPane/Time/Count", "6"), s);
        }

        [Fact]
        public void PauseResumeResetAndMainMenu()
        {
            Play play = Play.Level();
            Home home = NextHome;
            string s = play.Do("click " + UI + "PauseButton", "look");
            Assert.Contains(Text(UI + "GamePauseMenu/Title", "Mission: Rookie Run"), s);
            // Pausing stops both the music and the scroll; resuming restores both.
            Assert.DoesNotContain("audio BgMusic", s);
            Assert.Equal(0, Moved(play, home, "wait 1"));
            Assert.Equal(1, Moved(play, home, "click " + PAUSE + "ResumeButton", "wait 1"), 0.05);
            s = play.Do("look");
            Assert.Contains("GameController: audio BgMusic", s);
            Assert.DoesNotContain("GamePauseMenu", s);
            Deliver(play, true);
            // Reset reloads the level with the send count back at 0, and it waits on the start
            // pane until its start button is clicked.
            s = play.Do("click " + UI + "PauseButton", "click " + PAUSE + "ResetButton", "wait 0.1", "look");
            Assert.Contains("scene start : GameLevel", s);
            Assert.Contains(Text(UI + "SendLabel/Text", "0"), s);
            play.Do("click " + START + "ButtonsPane/StartButton", "wait 3.2");
            Deliver(play, true);
            s = play.Do("click " + UI + "PauseButton", "click " + PAUSE + "MainMenuButton", "wait 0.1", "look");
            Assert.Contains("scene: IntroMenu", s);
            // Across the reset and the return to the menu, with one send in each run, the stored
            // total is 5, one send's worth.
            Assert.Equal(5, PlayerPrefs.GetInt("scoreTotal"));
        }

        [Fact]
        public void FinishPaneResetAndMainMenu()
        {
            Play play = Play.Level();
            Lose(play);
            // The finish buttons are clicked 0.6 s after losing, once the pane has appeared; Reset
            // reloads the level with a send count of 0 and needs a new start.
            string s = play.Do("wait 0.6", "click " + FINISH + "ButtonsPane/ResetButton", "wait 0.1", "look");
            Assert.Contains("scene start : GameLevel", s);
            Assert.Contains(Text(UI + "SendLabel/Text", "0"), s);
            play.Do("click " + START + "ButtonsPane/StartButton", "wait 3.2");
            Lose(play);
            s = play.Do("wait 0.6", "click " + FINISH + "ButtonsPane/MainMenuButton", "wait 0.1", "look");
            Assert.Contains("scene: IntroMenu", s);
        }

        [Fact]
        public void RivalRisesAndSoundsWhilePassing()
        {
            Play play = Play.Level();
            Courier.Health = 99;
            string s = play.Do("wait 1", "look");
            // At 1 s the rival is below -9.7 and silent; by 9 s it has risen into view with the
            // engine sound, which has stopped by 12.3 s.
            Assert.True(Y(s, "BitRole/Model") < -9.7);
            Assert.DoesNotContain("BitRole: audio", s);
            s = play.Do("wait 8", "look");
            Assert.Contains("BitRole: audio EngineStart", s);
            Assert.InRange(Y(s, "BitRole/Model"), -3.65, -0.85);
            Assert.DoesNotContain("BitRole: audio", play.Do("wait 3.3", "look"));
        }

        [Fact]
        public void FiveTapsOnHpAddTen()
        {
            Play play = Play.Level();
            string tap = "click " + UI + "HpLabel/Image";
            // Four taps on the health icon change nothing; the fifth adds 10, taking health from 3
            // to 13.
            Assert.Contains(Text(UI + "HpLabel/Text", "3"), play.Do(tap, tap, tap, tap, "look"));
            Assert.Contains(Text(UI + "HpLabel/Text", "13"), play.Do(tap, "look"));
        }
    }
}
