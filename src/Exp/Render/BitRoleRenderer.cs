/*
 * Places the scene's "BitRole" object on each tick at the position held by BitRoleManager's
 * BitRole, and drives that object's audio source. The constructor registers the tick listener and
 * then caches the scene objects and scales the model once. OnTick reads those cached fields, so
 * "BitRole" and its "Model" child must exist when the renderer is built, because GameObject.Find
 * returns null otherwise.
 */
using Game.Domain;
using Game.Logic;
using Game.Util;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;

namespace Exp.Render
{
    public class BitRoleRenderer
    {
        private Transform bitRoleObj;
        private Transform modelObj;
        private Sprite modelSprite;
        private AudioSource audioSource;
        private Animator modelAnimator;

        private LevelManager levelManager;
        private BitRoleManager bitRoleManager;
        private GameEventManager gameEventManager;

        public BitRoleRenderer()
        {
            bitRoleManager = BeanFactory.GetBean<BitRoleManager>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.TICK, OnTick);
            InitPlayerObj();
        }

        private void InitPlayerObj()
        {
            bitRoleObj = GameObject.Find("BitRole").transform;
            audioSource = bitRoleObj.GetComponent<AudioSource>();
            modelObj = bitRoleObj.Find("Model");
            modelSprite = modelObj.GetComponent<SpriteRenderer>().sprite;
            modelAnimator = modelObj.GetComponent<Animator>();

            BitRole bitRole = bitRoleManager.GetBitRole();
            InitScale(bitRole);
        }

        /// <summary>
        /// Sizes the model so that its raw width times scale equals a third of the view width,
        /// where raw is the sprite's pixel width divided by 100; a view width of 6 and a 200-pixel
        /// sprite give raw 2 and scale 1.
        /// </summary>
        private void InitScale(BitRole bitRole)
        {
            var viewWidth = CameralUtils.GetViewWidth();
            var raw = modelSprite.rect.width / 100f;
            var scale = viewWidth / 3 / raw;
            modelObj.localScale = new Vector3(scale, scale, 1f);
        }

        private void OnTick(GameEvent gameEvent)
        {
            BitRole bitRole = bitRoleManager.GetBitRole();

            bitRoleObj.localPosition = bitRole.Position;

            // Sound is wanted only while the level runs and the BitRole reports an overtake; any
            // other tick stops it.
            if (levelManager.IsRunning() && bitRole.IsOvertake())
            {
                // Play is issued only while the source's time reads 0, so a clip already under way
                // is not restarted on every tick.
                if (audioSource.time == 0)
                {
                    audioSource.Play();
                }
            }
            else
            {
                audioSource.Stop();
            }
        }
    }
}
