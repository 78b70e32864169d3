/*
 * A MonoBehaviour base for scene entry points that bridges Unity's lifecycle to the game event
 * bus. Start sets global runtime settings, then runs InitLogic, InitRenderer and InitUI in that
 * order before broadcasting SCENE_LOAD, so listeners registered in those hooks receive it. Update
 * and FixedUpdate turn frame deltas into TICK and FIXED_TICK events, then flush pending events.
 * OnDestroy broadcasts SCENE_DESTROY before tearing down BeanFactory.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.Util;
using Game.Domain;
using Game.Logic;

namespace Game.Scene
{
    public class SceneSupport : MonoBehaviour
    {
        private GameEventManager gameEventManager;

        protected virtual void Start()
        {
            
            Debug.Log("scene start : " + GetCurrentScene());
            // Time.timeScale is global and survives scene loads, so each scene resets it to normal
            // speed.
            Time.timeScale = 1;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if(!Application.isEditor)
            {
                // The frame cap applies only in builds; the editor runs uncapped.
                Application.targetFrameRate = 60;
            }
            LogExistsScenes();
            DebugScreenInfo();

            InitLogic();
            InitRenderer();
            InitUI();

            GetGameEventManager().Broadcast(GameEvent.SCENE_LOAD);
            Debug.Log("scene init complete : " + GetCurrentScene());
        }
        protected virtual void Update()
        {     
            float deltaTime = Time.deltaTime;
            // While timeScale is 0, deltaTime is 0, so no TICK is sent, but pending events still
            // flush.
            if(deltaTime > 0)
            {
                GetGameEventManager().Broadcast(new GameEvent(GameEvent.TICK, deltaTime));
            }
            GetGameEventManager().BroadcastPendingEvents();
        }

        protected virtual void FixedUpdate()
        {
            float deltaTime = Time.fixedDeltaTime;
            if(deltaTime > 0)
            {
                GetGameEventManager().Broadcast(new GameEvent(GameEvent.FIXED_TICK, deltaTime));
            }
            GetGameEventManager().BroadcastPendingEvents();
        }

        protected virtual void OnDestroy()
        {
            Debug.Log("scene destroy : " + GetCurrentScene());
            GetGameEventManager().Broadcast(GameEvent.SCENE_DESTROY);
            // Runs after SCENE_DESTROY, so listeners handling that event can still reach their
            // beans.
            BeanFactory.Destroy();
        }

        protected virtual void InitLogic()
        {
        }

        protected virtual void InitRenderer()
        {
        }

        protected virtual void InitUI()
        {
        }
       
        protected string GetCurrentScene()
        {
            return SceneManager.GetActiveScene().name;
        }
        protected GameEventManager GetGameEventManager()
        {
            if(gameEventManager == null)
            {
                gameEventManager = BeanFactory.GetBean<GameEventManager>();
            }
            return gameEventManager;
        }

        private void LogExistsScenes()
        {
            for(int i=0; i<SceneManager.sceneCount; i++)
            {
                Debug.Log("exists scene : idx=" + i + ", name=" + SceneManager.GetSceneAt(i).name);
            }
        }       
        private void DebugScreenInfo()
        {
            Debug.Log("screen : width=" + Screen.width + ", height=" + Screen.height + ", dpi=" + Screen.dpi);            
        }
    }

}
