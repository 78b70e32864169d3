/*
 * Draws each home agent and shows what it wants delivered. GetAgentPrefabName and
 * GetObjContainerName give the base AgentRenderer the "Prefabs/Home" prefab and the "Homes"
 * container. CreateAgentObj then stores the instance's Goods, Popover, Bucket and Model children
 * on the home as attributes. Render places the object at the home's y and shows the requested
 * goods, an error mark or nothing, depending on the home's delivery state. GOODS_SEND and
 * HOME_CHANGE events drive the bucket and home animators, whose controllers are cached by resource
 * path.
 */
using System.Collections.Generic;
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using Game.Render;
using Game.Util;
using UnityEngine;

namespace Exp.Render
{
    public class HomeRenderer : AgentRenderer<Home, HomeManager>
    {
        // --------------------------------------------------
        // 家
        // --------------------------------------------------
        private GoodsStore goodsStore;
        private IPlayerManager playerManager;
        private GameTimer gameTimer;
        /// <summary>
        /// Controller cache keyed by the full resource path, shared by the home and bucket lookups,
        /// so the two path families never collide.
        /// </summary>
        private IDictionary<string, RuntimeAnimatorController> animatorControllers = new Dictionary<string, RuntimeAnimatorController>();
        
        public HomeRenderer()
        {
            goodsStore = BeanFactory.GetBean<GoodsStore>();
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            gameTimer = BeanFactory.GetBean<GameTimer>();
            // Listeners are added in the constructor, so the renderer reacts to events as soon as
            // the bean is built.
            GetGameEventManager().AddListener(ExpGameEvent.GOODS_SEND, OnGoodsSend);
            GetGameEventManager().AddListener(ExpGameEvent.HOME_CHANGE, OnHomeChange);
            // Preloading fills the controller cache for every home and bucket, so later renders
            // and home changes read from memory instead of loading during play.
            LoadHomes();
            LoadBuckets();
        }

        private void LoadHomes()
        {
            // These Home objects exist only to build resource paths; home names are the indices
            // "0" to HOME_NUM-1, matching the folder names under "Environment/Home/".
            for (int i = 0; i < Home.HOME_NUM; i++)
            {
                Home home = new Home();
                home.Name = "" + i;
                GetHomeAnimatorController(home);
            }
        }

        private void LoadBuckets()
        {
            // Same preload for buckets, whose names are the indices "0" to BUCKET_NUM-1.
            for (int i = 0; i < Home.BUCKET_NUM; i++)
            {
                Home home = new Home();
                home.SetBucket("" + i);
                GetBucketAnimatorController(home);
            }
        }
        
        /// <summary>
        /// Requires the prefab to have Goods, Popover, Bucket and Model children; storing their
        /// components as attributes lets Render and the event handlers reach them without searching
        /// the hierarchy each time.
        /// </summary>
        protected override Transform CreateAgentObj(Home home)
        {
            Transform homeObj = base.CreateAgentObj(home);
            SpriteRenderer goodsRenderer = homeObj.Find("Goods").GetComponent<SpriteRenderer>();
            home.SetAttr("goodsRenderer", goodsRenderer);
            SpriteRenderer popoverRenderer = homeObj.Find("Popover").GetComponent<SpriteRenderer>();
            home.SetAttr("popoverRenderer", popoverRenderer);
            
            Animator bucketAnimator = homeObj.Find("Bucket").GetComponent<Animator>();
            // The bucket controller follows the home's bucket name, so homes with different
            // buckets animate differently.
            bucketAnimator.runtimeAnimatorController = GetBucketAnimatorController(home);
            home.SetAttr("bucketAnimator", bucketAnimator);

            Transform modelObj = homeObj.Find("Model");
            InitModel(modelObj, home);
            
            return homeObj;
        }
        
        /// <summary>
        /// Scales the model to half the view width and moves it into the left half of the home
        /// object.
        /// </summary>
        private void InitModel(Transform model, Home home)
        {
            Animator homeAnimator = model.GetComponent<Animator>();
            home.SetAttr("homeAnimator", homeAnimator);
            homeAnimator.runtimeAnimatorController = GetHomeAnimatorController(home);
            
            Sprite modelSprite = model.GetComponent<SpriteRenderer>().sprite;

            float viewWidth = CameralUtils.GetViewWidth();
            float modelWidth = modelSprite.rect.width / 100;
            float modelHeight = modelSprite.rect.height / 100;
            // Sprite pixels are divided by 100 to get units: a 200-pixel-wide sprite is 2 units,
            // so with a 6-unit view the scale is 6 / 2 / 2 = 1.5 and the model spans 3 units.
            float scale = viewWidth / 2 / modelWidth;
            model.localScale = new Vector3(scale, scale, 1);
            // With view width 6 and scaled width 3, x = (-6 + 3) / 2 = -1.5, so the model's centre
            // sits a quarter view left of the object's centre.
            float x = (-viewWidth + modelWidth * scale) / 2;
            // Lifts the model by half of its scaled modelHeight above the object's origin.
            float y = modelHeight * scale * 0.5f;
            model.localPosition = new Vector3(x, y, 0);
        }

        protected override void Render(Home home, Transform obj)
        {
            base.Render(home, obj);
            
            // Only y follows the home; x keeps the value the object already had.
            Vector3 position = obj.localPosition;
            position.y = home.Position.y;
            obj.localPosition = position;

            // 货物
            SpriteRenderer goodsRenderer = home.GetAttr<SpriteRenderer>("goodsRenderer");
            SpriteRenderer popoverRenderer = home.GetAttr<SpriteRenderer>("popoverRenderer");
            
            // No goods requested: hide both the goods sprite and the popover bubble.
            if (home.GetGoods() == null)
            {
                goodsRenderer.enabled = false;
                popoverRenderer.enabled = false;
                return;
            }
            
            // Once arrived, a correct delivery hides bubble and goods. A wrong one keeps the goods
            // renderer on with the error image from GetGoodsImage and leaves the popover as it
            // was.
            if (home.IsArrived())
            {
                if (home.IsRight())
                {
                    popoverRenderer.enabled = false;
                    goodsRenderer.enabled = false;
                }
                else
                {
                    goodsRenderer.enabled = true;
                    goodsRenderer.sprite = GetGoodsImage(home);
                }
            }
            else
            {
                // Not yet arrived: show the bubble with the sprite of the requested goods.
                popoverRenderer.enabled = true;
                goodsRenderer.enabled = true;
                goodsRenderer.sprite = GetGoodsImage(home);
            }
            
        }

        /// <summary>
        /// 家发生变化
        /// </summary>
        private void OnHomeChange(GameEvent gameEvent)
        {
            // The event data is expected to be a Home whose object was already built, because its
            // animators come from attributes set in CreateAgentObj.
            Home home = gameEvent.Data as Home;
            Debug.Log("home change : id=" + home.ID + ",name=" + home.Name + ", bucket=" + home.GetBucket());
            Animator bucketAnimator = home.GetAttr<Animator>("bucketAnimator");
            // Swapping the controller and clearing "received" starts the new bucket without the
            // received state left by an earlier delivery.
            bucketAnimator.runtimeAnimatorController = GetBucketAnimatorController(home);
            bucketAnimator.SetBool("received", false);
            Animator homeAnimator = home.GetAttr<Animator>("homeAnimator");
            homeAnimator.runtimeAnimatorController = GetHomeAnimatorController(home);
        }

        /// <summary>
        /// 发布货物
        /// </summary>
        private void OnGoodsSend(GameEvent gameEvent)
        {
            Home home = gameEvent.Data as Home;
            // "received" is set after a 0.3 delay on the game timer, not at the moment of the send
            // event; PlayerEffect and PlayerRenderer react to the same event at once.
            gameTimer.AddCallback(() =>
            {
                Animator animator = home.GetAttr<Animator>("bucketAnimator");
                animator.SetBool("received", true);
            }, 0.3f);
        }

        private RuntimeAnimatorController GetBucketAnimatorController(Home home)
        {
            string name = "Environment/Bucket/" + home.GetBucket() + "/Animator Controller";
            return GetAnimatorController(name);
        }
        
        private RuntimeAnimatorController GetHomeAnimatorController(Home home)
        {
            string name = "Environment/Home/" + home.Name + "/Animator Controller";
            return GetAnimatorController(name);
        }

        /// <summary>
        /// Returns the cached controller when present; otherwise loads it once and stores the
        /// result, null included.
        /// </summary>
        private RuntimeAnimatorController GetAnimatorController(string name)
        {
            if (animatorControllers.ContainsKey(name))
            {
                return animatorControllers[name];
            }
            
            RuntimeAnimatorController animatorController = ResourceLoader.Load<RuntimeAnimatorController>(name);
            Debug.Log("load animation controller : name=" + name + ", controller=" + animatorController);
            animatorControllers[name] = animatorController;
            return animatorController;
        }

        /// <summary>
        /// Image choice in order: no goods gives null, arrived and right gives "right", arrived and
        /// wrong gives "error", otherwise the sprite named after the requested goods.
        /// </summary>
        private Sprite GetGoodsImage(Home home)
        {
            if (home.GetGoods() == null)
            {
                return null;
            }

            if (home.IsArrived() && home.IsRight())
            {
                return goodsStore.GetImage("right");
            }

            if (home.IsArrived() && !home.IsRight())
            {
                return goodsStore.GetImage("error");
            }
            
            return goodsStore.GetImage(home.GetGoods());
        }

        protected override string GetObjContainerName()
        {
            return "Homes";
        }

        /// <summary>
        /// Every home uses the same prefab; homes differ only by the controllers assigned in
        /// CreateAgentObj and OnHomeChange.
        /// </summary>
        protected override string GetAgentPrefabName(Home home)
        {
            return "Prefabs/Home";
        }
    }
}
