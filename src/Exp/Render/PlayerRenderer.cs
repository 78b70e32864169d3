/*
 * Drives the single "Player" scene object. It finds the Model, Goods and Popover children once,
 * sizes and places the model, and assigns the car's animator controller. Each TICK it turns a
 * click into a switch to the next cargo, broadcasting GOODS_NEXT, and shows the current cargo in
 * the bubble while the level runs. GOODS_SEND fires the send and light animations, and CAR_CHANGE
 * reloads the car controller. The beans are fetched before InitPlayerObj because placing the model
 * reads the player and the level state.
 */
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using Game.UI;
using Game.Util;
using UnityEngine;

namespace Exp.Render
{
    public class PlayerRenderer
    {
        // --------------------------------------------------
        // 玩家
        // --------------------------------------------------
        private Transform playerObj;
        private Transform modelObj;
        private Sprite modelSprite;
        private Animator modelAnimator;
        private SpriteRenderer goodsRenderer;
        private SpriteRenderer popoverRenderer;
        private Animator popoverAnimator;
        private GoodsStore goodsStore;
        private IPlayerManager playerManager;
        private LevelManager levelManager;
        private GameEventManager gameEventManager;
        private InputController inputController;
        private GameTimer gameTimer;

        public PlayerRenderer()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            inputController = BeanFactory.GetBean<InputController>();
            goodsStore = BeanFactory.GetBean<GoodsStore>();
            gameTimer = BeanFactory.GetBean<GameTimer>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.TICK, OnTick);
            gameEventManager.AddListener(ExpGameEvent.GOODS_SEND, OnSend);
            gameEventManager.AddListener(ExpGameEvent.CAR_CHANGE, OnCarChange);
            InitPlayerObj();
            // Each car index from 0 to CAR_NUM-1 is loaded once at start; unlike HomeRenderer,
            // this class keeps no cache of its own.
            LoadCars();
        }

        private void LoadCars()
        {
            for (int i = 0; i < Player.CAR_NUM; i++)
            {
                Player player = new Player();
                player.SetCar(i);
                GetAnimatorController(player);
            }
        }

        private void InitPlayerObj()
        {
            // Requires a root object named "Player" whose Model child has a SpriteRenderer and
            // Animator, and whose Popover child has both a SpriteRenderer and an Animator.
            playerObj = GameObject.Find("Player").transform;
            modelObj = playerObj.Find("Model");
            modelSprite = modelObj.GetComponent<SpriteRenderer>().sprite;
            modelAnimator = modelObj.GetComponent<Animator>();
            goodsRenderer = playerObj.Find("Goods").GetComponent<SpriteRenderer>();
            popoverRenderer = playerObj.Find("Popover").GetComponent<SpriteRenderer>();
            popoverAnimator = playerObj.Find("Popover").GetComponent<Animator>();
            Player player = playerManager.GetPlayer();
            InitModel(player);
            InitPosition(player);
            InitScale(player);
        }

        private void InitModel(Player player)
        {
            modelAnimator.runtimeAnimatorController = GetAnimatorController(player);
        }

        private void InitPosition(Player player)
        {
            float viewWidth = CameralUtils.GetViewWidth();
            // In a game level the model sits a quarter view width right of centre, for example 1.5
            // with a 6-unit view; otherwise it uses 0.15. It is always 1 unit below the player
            // object, which takes the player's y.
            float x = levelManager.IsGameLevel() ? viewWidth / 4 : 0.15f;
            modelObj.localPosition = new Vector3(x, -1, 0);
            playerObj.localPosition = new Vector3(0, player.Position.y, 0);
        }

        private void InitScale(Player player)
        {
            float viewWidth = CameralUtils.GetViewWidth();
            float modelWidth = modelSprite.rect.width / 100;
            // The model spans the view width divided by 2.5: a 2-unit sprite in a 6-unit view gets
            // scale 1.2 and a width of 2.4.
            float scale = viewWidth / 2.5f / modelWidth;
            modelObj.localScale = new Vector3(scale, scale, 1);
        }
        
        /// <summary>
        /// 心跳
        /// </summary>
        private void OnTick(GameEvent gameEvent)
        {
            Player player = playerManager.GetPlayer();
            // Nothing happens on a tick once the player is dead, not even hiding the bubble.
            if (!player.IsAlive())
            {
                return;
            }
            
            // Clicks are handled before the running check, so a living player can cycle cargo even
            // while the level is not running.
            if (inputController.GetClick() != null)
            {
                player.NextGoods();
                gameEventManager.Broadcast(ExpGameEvent.GOODS_NEXT);
            }

            // Outside a running level, or with no cargo, the bubble and goods are hidden.
            if (!levelManager.IsRunning() || player.GetGoods() == null)
            {
                popoverRenderer.enabled = false;
                goodsRenderer.enabled = false;
                return;
            }

            popoverRenderer.enabled = true;
            goodsRenderer.enabled = true;
            // The sprite goes through the shared GoodsStore cache, so setting it every tick costs
            // no reload.
            goodsRenderer.sprite = goodsStore.GetImage(player.GetGoods());
        }

        /// <summary>
        /// 发布货物
        /// </summary>
        /// <param name="gameEvent"></param>
        private void OnSend(GameEvent gameEvent)
        {
            Debug.Log("send start");
            // "Send" and "Light" must exist as trigger parameters in the car and popover
            // controllers.
            modelAnimator.SetTrigger("Send");
            popoverAnimator.SetTrigger("Light");
        }

        private RuntimeAnimatorController GetAnimatorController(Player player)
        {
            // The path uses the car index, and each call goes straight to ResourceLoader.
            string name = "Environment/Player/" + player.GetCar() + "/Animator Controller";
            RuntimeAnimatorController animatorController = ResourceLoader.Load<RuntimeAnimatorController>(name);
            Debug.Log("load player controller : name=" + name + ", controller=" + animatorController);
            return animatorController;
        }
        
        /// <summary>
        /// 改变小车
        /// </summary>
        private void OnCarChange(GameEvent gameEvent)
        {
            // Only the car controller is swapped; position and scale keep their start-up values.
            InitModel(playerManager.GetPlayer());
        }
    }
}
