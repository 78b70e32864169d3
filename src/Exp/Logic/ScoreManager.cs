/*
 * Tracks progress that lasts across runs. It keeps a score total and a history of up to three best
 * runs, both stored in PlayerPrefs. A rank from 1 to 16 is derived from the total, along with the
 * car and rank title it unlocks. Initialize restores the saved data and remembers the starting
 * rank. Save, which LevelManager.Lose calls, turns the player's correct-delivery count into a
 * score, merges it into the history and adds it to the total. CheckUpgrade compares the current
 * rank with the remembered one to announce a level-up.
 */
using System;
using System.Collections.Generic;
using Exp.Domain;
using Game.Logic;
using Game.Util;
using UnityEngine;

namespace Exp.Logic
{
    public class ScoreManager : IInitialize
    {
        private static readonly string KEY_SCORE_TOTAL = "scoreTotal";
        private static readonly string KEY_SCORE_HIST = "scoreHist";
        private IList<LevelResult> hist;
        private int scoreTotal;

        /// <summary>
        /// Rank at load time or at the last CheckUpgrade, so each rise is announced once.
        /// </summary>
        private int initLevel;

        private IPlayerManager playerManager;
        private GameEventManager gameEventManager;

        public ScoreManager()
        {
        }

        public void Initialize()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            scoreTotal = PlayerPrefs.GetInt(KEY_SCORE_TOTAL, 0);
            initLevel = GetLevel();
            // A null default marks the case where no history was saved. If parsing yields null, an
            // empty list is used instead.
            var histJson = PlayerPrefs.GetString(KEY_SCORE_HIST, null);
            Debug.Log($"hist : {histJson}");
            if (histJson != null)
            {
                hist = JsonUtils.FromJson<List<LevelResult>>(histJson);
            }

            if (hist == null)
            {
                hist = new List<LevelResult>();
            }
        }

        /// <summary>
        /// Broadcasts LEVEL_UPGRADE with the new rank only when the rank rose since the last check,
        /// then remembers it. A jump of several ranks produces one event carrying the highest rank.
        /// </summary>
        public void CheckUpgrade()
        {
            var nextLevel = GetLevel();
            Debug.Log($"check upgrade : init={initLevel}, current={nextLevel}");
            if (nextLevel > initLevel)
            {
                this.gameEventManager.Broadcast(ExpGameEvent.LEVEL_UPGRADE, nextLevel, false);
            }

            this.initLevel = nextLevel;
        }

        /// <summary>
        /// Adds to the total and stores it right away. The history is written only by Save.
        /// </summary>
        public void Add(int value)
        {
            scoreTotal += value;
            PlayerPrefs.SetInt(KEY_SCORE_TOTAL, scoreTotal);
        }

        /// <summary>
        /// The history is stored first, then the run's score is added to the total and stored.
        /// </summary>
        public void Save()
        {
            var result = GetResult();
            RebuildHist(result);
            PlayerPrefs.SetString(KEY_SCORE_HIST, JsonUtils.ToJson(hist));
            scoreTotal += result.Score;
            PlayerPrefs.SetInt(KEY_SCORE_TOTAL, scoreTotal);
        }

        /// <summary>
        /// Keeps hist sorted by Right in descending order with at most three entries. A result goes
        /// before the first entry it strictly beats, and the list is then trimmed to three; a tie
        /// goes after existing equal entries. For example, Rights [9,5,2] plus a new 6 gives
        /// [9,6,5], while a new 2 is dropped because the list is full.
        /// </summary>
        private void RebuildHist(LevelResult result)
        {
            for (var i = 0; i < hist.Count; i++)
            {
                if (result.Right > hist[i].Right)
                {
                    hist.Insert(i, result);
                    while (hist.Count > 3)
                    {
                        hist.RemoveAt(3);
                    }

                    return;
                }
            }

            if (hist.Count < 3)
            {
                hist.Add(result);
            }
        }

        public int GetScoreTotal()
        {
            return scoreTotal;
        }

        /// <summary>
        /// Maps the total to a rank from 1 to 16 using exclusive upper bounds. For example, 199 is
        /// rank 1, 200 is rank 2 and 9999 is rank 5.
        /// </summary>
        public int GetLevel()
        {
            if (scoreTotal < 200)
            {
                return 1;
            }

            if (scoreTotal < 1000)
            {
                return 2;
            }

            if (scoreTotal < 3000)
            {
                return 3;
            }

            if (scoreTotal < 5000)
            {
                return 4;
            }

            if (scoreTotal < 10000)
            {
                return 5;
            }

            if (scoreTotal < 20000)
            {
                return 6;
            }

            if (scoreTotal < 40000)
            {
                return 7;
            }

            if (scoreTotal < 80000)
            {
                return 8;
            }

            if (scoreTotal < 150000)
            {
                return 9;
            }

            if (scoreTotal < 300000)
            {
                return 10;
            }

            if (scoreTotal < 500000)
            {
                return 11;
            }

            if (scoreTotal < 1000000)
            {
                return 12;
            }

            if (scoreTotal < 2000000)
            {
                return 13;
            }

            if (scoreTotal < 4000000)
            {
                return 14;
            }

            if (scoreTotal < 8000000)
            {
                return 15;
            }

            return 16;
        }

        /// <summary>
        /// Returns the total needed to leave the given rank, matching GetLevel's bounds;
        /// GetLevelScore(2) is 1000, where GetLevel moves to rank 3. Ranks at or below 1 give 200,
        /// and ranks above 15 give 100000000.
        /// </summary>
        public int GetLevelScore(int level)
        {
            if (level <= 1)
            {
                return 200;
            }

            if (level <= 2)
            {
                return 1000;
            }

            if (level <= 3)
            {
                return 3000;
            }

            if (level <= 4)
            {
                return 5000;
            }

            if (level <= 5)
            {
                return 10000;
            }

            if (level <= 6)
            {
                return 20000;
            }

            if (level <= 7)
            {
                return 40000;
            }

            if (level <= 8)
            {
                return 80000;
            }

            if (level <= 9)
            {
                return 150000;
            }

            if (level <= 10)
            {
                return 300000;
            }

            if (level <= 11)
            {
                return 500000;
            }

            if (level <= 12)
            {
                return 1000000;
            }

            if (level <= 13)
            {
                return 2000000;
            }

            if (level <= 14)
            {
                return 4000000;
            }

            if (level <= 15)
            {
                return 8000000;
            }

            return 100000000;
        }

        /// <summary>
        /// Car 1 covers ranks 1–3, car 2 ranks 4–7, car 3 ranks 8–11 and car 4 rank 12 and up.
        /// GetCarUnlock returns the same lower rank bounds per car.
        /// </summary>
        public int GetCar()
        {
            var level = GetLevel();
            if (level < 4)
            {
                return 1;
            }

            if (level < 8)
            {
                return 2;
            }

            if (level < 12)
            {
                return 3;
            }

            return 4;
        }

        public int GetCarUnlock(int car)
        {
            // Any car number other than 1, 2 or 3 maps to rank 12.
            if (car == 1)
            {
                return 0;
            }

            if (car == 2)
            {
                return 4;
            }

            if (car == 3)
            {
                return 8;
            }

            return 12;
        }

        public string GetLevelName()
        {
            return GetLevelName(GetLevel());
        }

        /// <summary>
        /// Titles follow the same rank bounds as GetLevelScore. Ranks at or below 1 get the first
        /// title, and ranks above 15 get the last.
        /// </summary>
        public string GetLevelName(int level)
        {
            if (level <= 1)
            {
                return "刚入行";
            }

            if (level <= 2)
            {
                return "混口饭";
            }

            if (level <= 3)
            {
                return "熟练工";
            }

            if (level <= 4)
            {
                return "小快手";
            }

            if (level <= 5)
            {
                return "月入1万";
            }

            if (level <= 6)
            {
                return "优秀快递";
            }

            if (level <= 7)
            {
                return "精英快递";
            }

            if (level <= 8)
            {
                return "快递达人";
            }

            if (level <= 9)
            {
                return "月入3万";
            }

            if (level <= 10)
            {
                return "超级速递";
            }

            if (level <= 11)
            {
                return "模范速递";
            }

            if (level <= 12)
            {
                return "全能速递";
            }

            if (level <= 13)
            {
                return "逆天速递";
            }

            if (level <= 14)
            {
                return "地球容不下";
            }

            if (level <= 15)
            {
                return "天外飞仙";
            }

            return "外星人";
        }

        public IList<LevelResult> GetHist()
        {
            // Returns the live list, so callers see later changes made by Save.
            return hist;
        }

        public LevelResult GetResult()
        {
            var result = new LevelResult();
            result.Right = playerManager.GetPlayer().GetSend();
            if (result.Right > 0)
            {
                // 5 / (r / r^2.5) equals 5·r^1.5, truncated: 1 correct gives 5, 4 give 40 and 16
                // give 320. With no correct deliveries, Score stays at its default of 0.
                result.Score = (int) (5 / (result.Right / Mathf.Pow(result.Right, 2.5f)));
            }
            return result;
        }
    }
}
