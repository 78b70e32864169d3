/*
 * Reports level progress and ad events to TalkingData. Initialize subscribes to game status
 * changes and the three ad events. The SDK itself starts on the first status change. After that,
 * RUNNING, WIN and LOSE become mission begin, completed and failed calls named after the current
 * level. Ad events are sent as custom events named by their event type, with no parameters.
 */
using System.Collections.Generic;
using Game.Domain;
using Game.Logic;
using UnityEngine;

using Exp.Domain;

namespace Exp.Logic
{
    public class AnalyticsManager : IInitialize
    {
        private static readonly string APP_ID = "YOUR_TALKINGDATA_APP_ID";
        
        // 统计 sdk 是否初始化
        private bool sdkInited = false;
        private LevelManager levelManager;

        // --------------------------------------------------
        // 分析管理
        // --------------------------------------------------
        public AnalyticsManager()
        {
        }

        public virtual void Initialize()
        {
            // Beans are fetched in Initialize, not in the constructor, so Initialize must run
            // before any status change reaches OnStatusChange, which reads levelManager.
            levelManager = BeanFactory.GetBean<LevelManager>();
            GameEventManager gem = BeanFactory.GetBean<GameEventManager>();
            gem.AddListener(GameEvent.GAME_STATUS_CHANGE, OnStatusChange);
            gem.AddListener(ExpGameEvent.AD_SHOW, OnAdEvent);
            gem.AddListener(ExpGameEvent.AD_CLOSE, OnAdEvent);
            gem.AddListener(ExpGameEvent.AD_REWARD, OnAdEvent);
        }

        private void OnAdEvent(GameEvent gameEvent)
        {
            Debug.Log("ad event begin : " + gameEvent.Type);
            // The event type string itself becomes the TalkingData event name.
            TalkingDataGA.OnEvent(gameEvent.Type, new Dictionary<string, object>());
        }

        private void OnStatusChange(GameEvent gameEvent)
        {
            // 首次游戏开始时初始化统计 sdk
            if (!sdkInited)
            {
                sdkInited = true;
                InitSdk();
            }
            
            // Data must be a GameStatus; the level name is read for every status, and statuses
            // other than these three send nothing.
            GameStatus gameStatus = (GameStatus) gameEvent.Data;
            string levelName = levelManager.GetCurrentLevel().Name;
            
            if (gameStatus == GameStatus.RUNNING)
            {
                Debug.Log("mission begin : " + levelName);
                TDGAMission.OnBegin(levelName);
            }

            if (gameStatus == GameStatus.WIN)
            {
                Debug.Log("mission completed : " + levelName);
                TDGAMission.OnCompleted(levelName);
            }

            if (gameStatus == GameStatus.LOSE)
            {
                Debug.Log("mission failed : " + levelName);
                TDGAMission.OnFailed(levelName, "");
            }
        }

        private void InitSdk()
        {
            try
            {
                Debug.Log("TalkingData init begin");
                TalkingDataGA.OnStart(APP_ID, Channel.GetChannel());
                // The account is keyed by the device id from TalkingData.
                TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
                Debug.Log("TalkingData init completed");
            }
            catch (System.Exception e)
            {
                // Errors are only logged; later mission and event calls still run.
                Debug.LogError("init AnalyticsManager error : " + e);
            }
        }
    }
}
