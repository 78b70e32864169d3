/*
 * Checks the game's rules by driving its running services: scores and levels, goods and homes,
 * props, language files, timers, events, per-scene beans, cooling and buffs. Most tests start a
 * player session with Play.Menu or Play.Level, which clear PlayerPrefs on a first run. They then
 * fetch the shared services from BeanFactory and call them directly. Private state is read or set
 * through reflection helpers, and raised events are collected with Listen. Broadcast without its
 * third argument only queues an event, so tests that check events run a short "wait" in the player
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Counts Initialize and OnDestroy calls, so BeansPerTypeAndScene can see when BeanFactory
        /// creates its instance and when it disposes of it.
        /// </summary>
        public class Probe : IInitialize, IDestroy
        {
            public int Inits, Destroys;

            public void Initialize() => Inits++;

            public void OnDestroy() => Destroys++;
        }

        /// <summary>
        /// An empty BaseBuff subtype that lets BotDamageAndBuffs tell buff factors apart by type.
        /// </summary>
        public class Haste : BaseBuff
        {
        }

        /// <summary>
        /// Looks up a private instance field by name; a name that isn't there gives null, and the
        /// caller's GetValue or SetValue then throws.
        /// </summary>
        private static FieldInfo Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Reads the player's private goodsList, so tests can check which goods the player cycles
        /// through.
        /// </summary>
        private static IList<string> GoodsList(Player p) => (IList<string>)Field(p, "goodsList").GetValue(p);

        // Records the Data of the events of these types, in order.
        private static List<object> Listen(params string[] types)
        {
            List<object> got = new List<object>();
            foreach (string type in types)
            {
                // Events with no data, such as game_lose, are recorded by their type name, so the
                // list still shows when they came.
                BeanFactory.GetBean<GameEventManager>().AddListener(type, e => got.Add(e.Data ?? e.Type));
            }
            return got;
        }

        /// <summary>
        /// Each limit is the first total of the next level. For i = 0 the total is raised to 199,
        /// which is level 1 (刚入行); one more point makes 200 and level 2, and GetLevelScore(1) is
        /// 200. Sixteen names go with fifteen limits, so the top level has no upper limit in the
        /// table.
        /// </summary>
        [Fact]
        public void ScoreLevelsNamesAndUpgrades()
        {
            Play play = Play.Menu();
            ScoreManager score = BeanFactory.GetBean<ScoreManager>();
            List<object> ups = Listen(ExpGameEvent.LEVEL_UPGRADE);
            int[] limits = { 200, 1000, 3000, 5000, 10000, 20000, 40000, 80000, 150000, 300000, 500000, 1000000, 2000000, 4000000, 8000000 };
            string[] names = { "刚入行", "混口饭", "熟练工", "小快手", "月入1万", "优秀快递", "精英快递", "快递达人", "月入3万", "超级速递", "模范速递", "全能速递", "逆天速递", "地球容不下", "天外飞仙", "外星人" };
            for (int i = 0; i < limits.Length; i++)
            {
                score.Add(limits[i] - 1 - score.GetScoreTotal());
                Assert.Equal(i + 1, score.GetLevel());
                Assert.Equal(names[i], score.GetLevelName());
                score.CheckUpgrade();
                score.Add(1);
                Assert.Equal(i + 2, score.GetLevel());
                Assert.Equal(names[i + 1], score.GetLevelName());
                Assert.Equal(limits[i], score.GetLevelScore(i + 1));
            }
            Assert.Equal(8000000, PlayerPrefs.GetInt("scoreTotal"));
            // The expected upgrade events are 2 through 16, once each. The checks inside the loop
            // see levels 1 to 15, and this one sees 16. The first check, at level 1, raises
            // nothing. The repeated check at 16 adds nothing, and neither does dropping to 1000
            // points.
            score.CheckUpgrade();
            score.CheckUpgrade();
            score.Add(-7999000);
            score.CheckUpgrade();
            // The upgrade events are only queued, so a short wait lets the player deliver them
            // before the list is compared.
            play.Do("wait 0.05");
            Assert.Equal(Enumerable.Range(2, 15).Cast<object>(), ups);
        }

        /// <summary>
        /// Each send count maps to the score given beside it: 4 sends give 40 and 16 give 320. Only
        /// the three results with the most sends are kept (16, 4 and 2), yet the total of 384 is
        /// the sum of all six scores, 40+5+0+320+14+5.
        /// </summary>
        [Fact]
        public void ScoreResultsKeepTheBestThree()
        {
            Play.Menu();
            ScoreManager score = BeanFactory.GetBean<ScoreManager>();
            Player player = BeanFactory.GetBean<IPlayerManager>().GetPlayer();
            int[] sends = { 4, 1, 0, 16, 2, 1 };
            int[] scores = { 40, 5, 0, 320, 14, 5 };
            for (int i = 0; i < sends.Length; i++)
            {
                Field(player, "send").SetValue(player, sends[i]);
                Assert.Equal(scores[i], score.GetResult().Score);
                score.Save();
            }
            Assert.Equal(new[] { 16, 4, 2 }, score.GetHist().Select(r => r.Right));
            // A second ScoreManager, once initialized, is expected to read back the saved best
            // three and the total rather than start empty.
            ScoreManager read = new ScoreManager();
            read.Initialize();
            Assert.Equal(new[] { 320, 40, 14 }, read.GetHist().Select(r => r.Score));
            Assert.Equal(384, read.GetScoreTotal());
        }

        /// <summary>
        /// A fresh player with no list has null goods. Four NextGoods calls from "a" go b, c, a, b,
        /// wrapping at the end. SetGoods moves the cursor, so the step after "c" is "a" again.
        /// </summary>
        [Fact]
        public void PlayerGoodsCycleAndWrap()
        {
            Player player = new Player();
            Assert.Null(player.GetGoods());
            player.ResetGoods(new List<string> { "a", "b", "c" });
            Assert.Equal("a", player.GetGoods());
            for (int i = 0; i < 4; i++)
            {
                player.NextGoods();
            }
            Assert.Equal("b", player.GetGoods());
            player.SetGoods("c");
            Assert.Equal("c", player.GetGoods());
            player.NextGoods();
            Assert.Equal("a", player.GetGoods());
        }

        /// <summary>
        /// A home given the player's current goods is a right arrival and adds one send. A wrong
        /// one costs one health, and the second wrong arrival, at health 1, loses the game. The
        /// single send leaves 5 points saved in scoreTotal, matching the 1-send score in
        /// ScoreResultsKeepTheBestThree.
        /// </summary>
        [Fact]
        public void ArrivalsSendHurtAndLose()
        {
            Play play = Play.Level();
            IPlayerManager manager = BeanFactory.GetBean<IPlayerManager>();
            Player player = manager.GetPlayer();
            List<object> got = Listen(ExpGameEvent.GOODS_SEND, ExpGameEvent.GOODS_ERROR, GameEvent.GAME_LOSE);
            Home right = new Home();
            right.SetGoods(player.GetGoods());
            manager.Arrive(right);
            Assert.True(right.IsRight());
            Assert.Equal(1, player.GetSend());
            Home wrong = new Home();
            wrong.SetGoods("none");
            player.Health = 2;
            manager.Arrive(wrong);
            Assert.False(wrong.IsRight());
            Assert.Equal(1, player.Health);
            Assert.Equal(GameStatus.RUNNING, BeanFactory.GetBean<LevelManager>().GetStatus());
            manager.Arrive(wrong);
            Assert.Equal(GameStatus.LOSE, BeanFactory.GetBean<LevelManager>().GetStatus());
            Assert.Equal(5, PlayerPrefs.GetInt("scoreTotal"));
            play.Do("wait 0.05");
            // The lose event has no data, so it is recorded by its name. It is expected before the
            // error event of the arrival that caused it.
            Assert.Equal(new object[] { right, wrong, "game_lose", wrong }, got);
        }

        [Fact]
        public void NextAndProps()
        {
            Play play = Play.Level();
            IPlayerManager manager = BeanFactory.GetBean<IPlayerManager>();
            Player player = manager.GetPlayer();
            List<object> got = Listen(ExpGameEvent.USE_FINGER, ExpGameEvent.USE_TIME);
            Home home = new Home();
            // Each of twenty Next calls with a home that wants "050" must leave exactly one "050"
            // in the player's list, while the current goods are something else.
            home.SetGoods("050");
            for (int i = 0; i < 20; i++)
            {
                manager.Next(home);
                Assert.Single(GoodsList(player), "050");
                Assert.NotEqual("050", player.GetGoods());
            }
            // Both uses succeed and turn the current goods to "050", and the count then reads 2.
            // With the count set to 0, a further use does not turn them to "050".
            manager.UseFinger();
            manager.UseFinger();
            Assert.Equal("050", player.GetGoods());
            Assert.Equal(2, player.GetFingerNum());
            player.NextGoods();
            player.SetFingerNum(0);
            manager.UseFinger();
            Assert.NotEqual("050", player.GetGoods());

            // Two time uses halve the move speed and set the count to 2. An update of 10 seconds
            // runs the buff out and restores full speed. With a count of 0, the buff is not
            // started again.
            manager.UseTime();
            manager.UseTime();
            Assert.Equal(2, player.GetTimeNum());
            Assert.Equal(player.MoveVelocity.magnitude / 2, player.GetMove());
            player.GetTimeBuff().Update(10);
            Assert.Equal(player.MoveVelocity.magnitude, player.GetMove());
            player.SetTimeNum(0);
            manager.UseTime();
            Assert.False(player.GetTimeBuff().IsEffect());
            play.Do("wait 0.05");
            // Only one event is expected for each prop, though each prop was used successfully
            // twice.
            Assert.Equal(new object[] { "use_finger", "use_time" }, got);
        }

        [Fact]
        public void HomesArriveInTurnAndComeRound()
        {
            Play play = Play.Level();
            Player player = BeanFactory.GetBean<IPlayerManager>().GetPlayer();
            // Health 1000 keeps the wrong arrivals during the 40-second run from losing the game.
            player.Health = 1000;
            IList<Home> homes = BeanFactory.GetBean<HomeManager>().GetAgents();
            Assert.Contains(homes[0].GetGoods(), GoodsList(player));
            List<int> order = new List<int>();
            List<string> fails = new List<string>();
            Dictionary<Home, string> was = new Dictionary<Home, string>();
            int renewed = 0;
            // On every arrival, right or wrong, the next home in the ring of four must want goods
            // the player holds; after home 3, that is home 0.
            Action<GameEvent> arrive = e =>
            {
                Home home = (Home)e.Data;
                order.Add(homes.IndexOf(home));
                was[home] = home.GetGoods();
                if (!GoodsList(player).Contains(homes[(order.Last() + 1) % 4].GetGoods()))
                {
                    fails.Add("next goods " + order.Count);
                }
            };
            GameEventManager events = BeanFactory.GetBean<GameEventManager>();
            events.AddListener(ExpGameEvent.GOODS_SEND, arrive);
            events.AddListener(ExpGameEvent.GOODS_ERROR, arrive);
            events.AddListener(ExpGameEvent.HOME_CHANGE, e =>
            {
                Home home = (Home)e.Data;
                // Index + 3 mod 4 is the home before this one in the ring, so home 0 is compared
                // with home 3. A renewed home must sit 3.4 to 7.1 units above it in y, be reset to
                // not arrived and not right, and want some goods.
                float gap = home.Position.y - homes[(homes.IndexOf(home) + 3) % 4].Position.y;
                renewed += was[home] != home.GetGoods() ? 1 : 0;
                if (home.IsArrived() || home.IsRight() || home.GetGoods() == null || gap < 3.4f || gap > 7.1f)
                {
                    fails.Add("come round " + home.ID);
                }
            });
            play.Do("wait 40");
            Assert.True(order.Count > 4, string.Join(",", order));
            // Arrivals must come strictly in turn (0, 1, 2, 3, 0, ...), and more than four of them
            // show the ring coming round.
            Assert.Equal(order.Select((h, i) => i % 4), order);
            Assert.True(renewed > 0);
            Assert.Empty(fails);
        }

        [Fact]
        public void LanguageFilesAndNames()
        {
            string root = Engine.Root;
            string dir = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(dir + "/Resources/Languages");
            // The English file exercises the parser. "# a=b" is skipped, and keys and values are
            // trimmed. A written \n becomes a newline, and only the first '=' splits. Lines with
            // an empty key or with no '=' give nothing.
            File.WriteAllText(dir + "/Resources/Languages/en.txt", "# a=b\n  key =  one two \r\nnl=x\\ny\neq=a=b\n=v\nnone\n");
            File.WriteAllText(dir + "/Resources/Languages/zh_CN.txt", "key=一\n");
            try
            {
                // Engine.Root points the new session at the temporary folder. The finally block
                // puts it back and deletes the folder even when an assertion fails.
                Engine.Root = dir;
                new Play();
                LanguageManager lang = BeanFactory.GetBean<LanguageManager>();
                Assert.Equal("English", lang.GetLanguage());
                Assert.Equal(new[] { "one two", "x\ny", "a=b", null, null, null },
                    new[] { "key", "nl", "eq", "# a", "", "none" }.Select(lang.GetValue));
                // Languages are chosen by display name, and case doesn't matter for "ENGLISH". The
                // choice is stored in PlayerPrefs under the file's code, and an unknown name
                // throws.
                lang.SetLanguage("中文");
                Assert.Equal("一", lang.GetValue("key"));
                Assert.Equal("zh_CN", PlayerPrefs.GetString("language"));
                lang.SetLanguage("ENGLISH");
                Assert.Equal("one two", lang.GetValue("key"));
                Assert.Throws<Exception>(() => lang.SetLanguage("Klingon"));
            }
            finally
            {
                Engine.Root = root;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TimerDelaysRepeatsAndPauses()
        {
            Play play = Play.Menu();
            GameTimer timer = BeanFactory.GetBean<GameTimer>();
            int once = 0, repeats = 0;
            string param = null;
            Action add = () => once++;
            Action repeat = () => repeats++;
            // The same action added twice with the same delay runs only once, so once ends at 1.
            timer.AddCallback(add, 0.11f);
            timer.AddCallback(add, 0.11f);
            timer.AddCallback(repeat, 0.11f, true);
            timer.AddCallback<string>(s => param = s, 0.05f, "x");
            play.Do("wait 0.1");
            Assert.Equal((0, "x"), (once, param));
            play.Do("wait 0.5");
            // With a 0.11-second period, the repeating callback fires at 0.11, 0.22, 0.33, 0.44
            // and 0.55 within the first 0.6 seconds, giving 5.
            Assert.Equal((1, 5), (once, repeats));
            timer.Pause();
            play.Do("wait 1");
            Assert.True(timer.HasPaused());
            Assert.Equal(5, repeats);
            // Paused time is not counted. After the one-second pause, 0.12 more seconds bring one
            // firing, to 6.
            timer.Resume();
            play.Do("wait 0.12");
            Assert.Equal(6, repeats);
            timer.RemoveCallback(repeat);
            play.Do("wait 0.5");
            Assert.Equal(6, repeats);
            // A value-type parameter matches its equal: added once, and removed.
            int counted = 0;
            Action<int> count = n => counted += n;
            timer.AddCallback(count, 0.1f, 1, true);
            timer.AddCallback(count, 0.1f, 1, true);
            play.Do("wait 0.15");
            Assert.Equal(1, counted);
            timer.RemoveCallback(count, 1);
            play.Do("wait 0.5");
            Assert.Equal(1, counted);
        }

        [Fact]
        public void EventsWaitInOrderAndRemovedListenersStop()
        {
            GameEventManager events = new GameEventManager();
            List<string> got = new List<string>();
            Action<GameEvent> a = e => got.Add("a" + e.Data);
            events.AddListener("x", a);
            events.AddListener("x", e =>
            {
                got.Add("b" + e.Data);
                events.Broadcast("y", 3);
            });
            events.AddListener("y", a);
            // Queued events are not delivered yet; only the event broadcast with true is delivered
            // at once, so "a0" is seen. "z" has no listeners and does nothing.
            events.Broadcast("x", 1);
            events.Broadcast("y", 2);
            events.Broadcast("y", 0, true);
            events.Broadcast("z", 0, true);
            Assert.Equal(new[] { "a0" }, got);
            events.BroadcastPendingEvents();
            // The queue is drained in order. The "y", 3 that listener b queues during the drain
            // runs in the same drain, after "y", 2.
            Assert.Equal(new[] { "a0", "a1", "b1", "a2", "a3" }, got);
            events.RemoveListener("x", a);
            events.Broadcast("x", 5);
            events.BroadcastPendingEvents();
            Assert.Equal(new[] { "b5", "a3" }, got.Skip(5));
            // A type whose last listener is gone is passed over, and the events after it still run.
            events.RemoveListener("y", a);
            events.Broadcast("y", 6);
            events.Broadcast("x", 7);
            events.BroadcastPendingEvents();
            Assert.Equal(new[] { "b7" }, got.Skip(7));
        }

        [Fact]
        public void BeansPerTypeAndScene()
        {
            Play play = Play.Menu();
            // BeanFactory makes one Probe per scene and calls Initialize on it. Starting a level
            // calls OnDestroy on the menu's bean, and the level gets a fresh one.
            Probe menu = BeanFactory.GetBean<Probe>();
            Assert.Same(menu, BeanFactory.GetBean<Probe>());
            Assert.Equal(1, menu.Inits);
            play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1");
            Assert.Equal(1, menu.Destroys);
            Probe level = BeanFactory.GetBean<Probe>();
            Assert.NotSame(menu, level);
            Assert.Equal((1, 0), (level.Inits, level.Destroys));
            Assert.IsType<PlayerManager>(BeanFactory.GetBean<IPlayerManager>());
        }

        [Fact]
        public void CoolingWaitsItsDuration()
        {
            Cooling cooling = new Cooling(1);
            // A cooling starts ready. CheckAndReset reports that and restarts the wait, so 0.6
            // seconds is not enough for a duration of 1, but 1.2 is. A cooling made with no
            // duration is ready on back-to-back checks.
            Assert.True(cooling.CheckAndReset());
            Assert.False(cooling.IsReady());
            Assert.False(cooling.CheckAndReset());
            cooling.Update(0.6f);
            Assert.False(cooling.IsReady());
            cooling.Update(0.6f);
            Assert.True(cooling.CheckAndReset());
            Cooling none = new Cooling();
            Assert.True(none.CheckAndReset() && none.CheckAndReset());
        }

        [Fact]
        public void BotDamageAndBuffs()
        {
            Bot bot = new Bot();
            // A bot starts at health 1, since 0.25 damage leaves 0.75, and heavier damage stops at
            // 0.
            bot.Damage(0.25f);
            Assert.Equal(0.75f, bot.Health);
            Assert.True(bot.IsAlive());
            bot.Damage(5);
            Assert.Equal(0, bot.Health);
            Assert.False(bot.IsAlive());
            BaseBuff slow = new BaseBuff { Factor = 0.5f };
            Haste fast = new Haste { Factor = 4 };
            bot.AddBuff(slow);
            bot.AddBuff(slow);
            bot.AddBuff(fast);
            // Factors multiply over the buffs of a type and its subtypes. The second add of slow
            // is ignored, so BaseBuff gives 0.5 × 4 = 2 rather than 0.25 × 4. Haste alone gives 4,
            // and a type with no buffs gives 1.
            Assert.Equal(2, bot.GetBuffFactor<BaseBuff>());
            Assert.Equal(4, bot.GetBuffFactor<Haste>());
            bot.RemoveBuff(fast);
            Assert.Equal(0.5f, bot.GetBuffFactor<BaseBuff>());
            Assert.Equal(1, bot.GetBuffFactor<Haste>());
            // An Effect lasting 2 seconds is still on after 1.5 seconds but not after 2.5. A later
            // Effect() with no arguments starts the same 2 seconds again.
            slow.Effect(null, 2);
            slow.Update(1.5f);
            Assert.True(slow.IsEffect());
            slow.Update(1);
            Assert.False(slow.IsEffect());
            slow.Effect();
            Assert.Equal(2, slow.RemainTime);
        }
    }
}
