/*
 * Manages level state and the level catalogue. It loads level entries from a JSON resource and
 * names them from the language table. It picks the current level from the active scene name and a
 * saved id. It moves status from COUNT_DOWN to RUNNING or LOSE, broadcasting each change.
 * Initialize fetches the timer, event, language and score beans and leaves the timer paused until
 * Start. Scene switches use asynchronous loads; LoadLevel saves the level id first so the next
 * scene's InitCurrentLevel can find it.
 */
using System;
using System.Collections.Generic;
using Exp.Domain;
using Game.Domain;
using Game.Logic;
using Game.Util;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Exp.Logic
{
    public class LevelManager : IInitialize
    {
        /// <summary>
        /// Id of the level used outside GameLevel scenes. IsMockLevel compares against it.
        /// </summary>
        private static readonly string INTRO_LEVEL_ID = "00";
        private static readonly string CURRENT_LEVEL_KEY = "currentLevel";
        private GameStatus status;
        private LevelInfo currentLevel;
        private IList<LevelInfo> levelInfos;

        private GameTimer gameTimer;
        private GameEventManager gameEventManager;
        private LanguageManager languageManager;
        private ScoreManager scoreManager;

        public LevelManager()
        {
            // Starting at COUNT_DOWN keeps IsRunning false, so managers that gate on it stay idle
            // until the level is running.
            this.status = GameStatus.COUNT_DOWN;
        }

        public void Initialize()
        {
            gameTimer = BeanFactory.GetBean<GameTimer>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            languageManager = BeanFactory.GetBean<LanguageManager>();
            scoreManager = BeanFactory.GetBean<ScoreManager>();
            LoadLevelInfos();
            InitCurrentLevel();
            // Paused here and resumed only in Start.
            gameTimer.Pause();
        }

        public bool IsRunning()
        {
            return status == GameStatus.RUNNING;
        }

        public GameStatus GetStatus()
        {
            return status;
        }

        public void SetStatus(GameStatus status)
        {
            this.status = status;
        }

        /// <summary>
        /// Registered on the timer by Start in game scenes, 3.0 timer units later. It switches
        /// status to RUNNING and announces the change.
        /// </summary>
        private void CountDownComplete()
        {
            this.status = GameStatus.RUNNING;
            gameTimer.Resume();
            gameEventManager.Broadcast(GameEvent.GAME_STATUS_CHANGE, status, false);
        }

        /// <summary>
        /// GameLevel scenes get a 3.0 count-down before RUNNING, while other scenes such as
        /// IntroMenu run at once. Both branches resume the timer that Initialize paused.
        /// </summary>
        public void Start()
        {
            if (IsGameLevel())
            {
                this.status = GameStatus.COUNT_DOWN;
                gameTimer.Resume();
                gameTimer.AddCallback(CountDownComplete, 3.0f, false);
                gameEventManager.Broadcast(GameEvent.GAME_STATUS_CHANGE, status, false);
            }
            else
            {
                this.status = GameStatus.RUNNING;
                gameTimer.Resume();
                gameEventManager.Broadcast(GameEvent.GAME_STATUS_CHANGE, status, false);
            }
        }

        private void LoadLevelInfos()
        {
            this.levelInfos = JsonUtils.FromResource<List<LevelInfo>>("Levels");
            // Names are refreshed on every language change, and once now for the current language.
            gameEventManager.AddListener(GameEvent.LANGUAGE_CHANGE, UpdateLevelsName);
            UpdateLevelsName();
        }

        private void InitCurrentLevel()
        {
            var active = SceneManager.GetActiveScene().name;
            // Outside GameLevel scenes the current level is a fresh entry with id and name "00".
            // That entry is not in levelInfos, so IsMockLevel is true and GetCurrentLevelIndex
            // returns -1 there.
            if (!active.StartsWith("GameLevel"))
            {
                currentLevel = new LevelInfo
                {
                    Name = INTRO_LEVEL_ID, ID = INTRO_LEVEL_ID
                };
                return;
            }

            // The saved id defaults to "01". An id not in the catalogue logs a warning and falls
            // back to the first entry, which throws if the catalogue is empty.
            var currentLevelId = PlayerPrefs.GetString(CURRENT_LEVEL_KEY, "01");
            foreach (var level in levelInfos)
            {
                if (level.ID == currentLevelId)
                {
                    this.currentLevel = level;
                    Debug.Log($"current level : id={currentLevelId}, name={level.Name}");
                    return;
                }
            }

            Debug.LogWarning($"can not find level : id={currentLevelId}");
            this.currentLevel = levelInfos[0];
        }

        private void UpdateLevelsName(GameEvent gameEvent = null)
        {
            foreach (var level in levelInfos)
            {
                UpdateLevelName(level);
            }
        }

        private void UpdateLevelName(LevelInfo level)
        {
            // Looks up a key such as mission.03 for id "03". When the language table returns null,
            // the existing name is kept.
            var levelName = languageManager.GetValue($"mission.{level.ID}");
            if (levelName != null)
            {
                level.Name = levelName;
            }
        }

        public bool IsMockLevel()
        {
            // Compares by id, so it is true for the entry built outside game scenes or any
            // catalogue entry whose id is also "00".
            return GetCurrentLevel().ID.Equals(INTRO_LEVEL_ID);
        }

        public bool IsGameLevel()
        {
            return SceneManager.GetActiveScene().name.StartsWith("GameLevel");
        }

        public bool IsUnlocked(LevelInfo levelInfo)
        {
            return true;
        }

        /// <summary>
        /// Index of the saved level id in the catalogue, or 0 when it is not found. Unlike
        /// GetCurrentLevelIndex, it reads PlayerPrefs directly, so it reflects a LoadLevel call
        /// made earlier in the same scene.
        /// </summary>
        public int GetLastLevelIndex()
        {
            var levelId = PlayerPrefs.GetString(CURRENT_LEVEL_KEY, "01");
            for (int i = 0, j = levelInfos.Count; i < j; i++)
            {
                if (levelInfos[i].ID == levelId)
                {
                    return i;
                }
            }

            return 0;
        }

        public void LoadLevel(string levelId)
        {
            // The id is saved before the load so that the new scene's InitCurrentLevel reads it.
            PlayerPrefs.SetString(CURRENT_LEVEL_KEY, levelId);
            LoadScene("GameLevel");
        }

        /// <summary>
        /// Broadcasts the status change, then GAME_LOSE, then saves the run through ScoreManager.
        /// Save reads the player's current send count to score the run.
        /// </summary>
        public void Lose()
        {
            status = GameStatus.LOSE;
            gameEventManager.Broadcast(GameEvent.GAME_STATUS_CHANGE, status, false);
            gameEventManager.Broadcast(GameEvent.GAME_LOSE, null, false);
            scoreManager.Save();
        }

        public void IntroMenu()
        {
            LoadScene("IntroMenu");
        }

        public void LoadGameLevel()
        {
            LoadScene("GameLevel");
        }

        public void Reset()
        {
            // Restarts the current level by reloading the active scene asynchronously.
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }

        public int GetCurrentLevelIndex()
        {
            // LevelInfo has no Equals override here, so IndexOf matches by reference and returns
            // -1 for the entry built outside game scenes.
            return this.levelInfos.IndexOf(currentLevel);
        }

        public LevelInfo GetCurrentLevel()
        {
            return currentLevel;
        }

        public IList<LevelInfo> GetLevels()
        {
            return levelInfos;
        }

        private void LoadScene(string name)
        {
            SceneManager.LoadSceneAsync(name);
        }
    }
}
