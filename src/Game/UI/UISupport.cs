/*
 * A base for UI components that subscribes to scene load and destroy events at construction and
 * offers show and hide helpers. On SCENE_LOAD it calls InitUI, InitStatus and UpdateUI in that
 * order; on SCENE_DESTROY it calls DestroyUI. Subclasses override those hooks. Visibility combines
 * the GameObject's activeSelf with an optional Canvas's enabled flag, and Show and Hide can
 * animate scale with DOTween on unscaled time.
 */
using UnityEngine;
using DG.Tweening;
using Game.Domain;
using Game.Logic;

namespace Game.UI
{
    public abstract class UISupport
    {
        private GameEventManager gameEventManager;
        private InputController inputController; 

        public UISupport() 
        {
            inputController = BeanFactory.GetBean<InputController>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.SCENE_LOAD, OnSceneLoad);
            gameEventManager.AddListener(GameEvent.SCENE_DESTROY, OnSceneDestroy);
        }

        protected virtual void OnSceneLoad(GameEvent gameEvent)
        {
            InitUI();
            InitStatus();
            UpdateUI();
        }
        protected virtual void OnSceneDestroy(GameEvent gameEvent)
        {
            DestroyUI();
        }

        protected virtual void InitUI(GameEvent gameEvent = null)
        {
        }
        protected virtual void InitStatus(GameEvent gameEvent = null)
        {
        }
        protected virtual void UpdateUI(GameEvent gameEvent = null)
        {
        }
        protected virtual void DestroyUI(GameEvent gameEvent = null)
        {
        }

        protected GameEventManager GetGameEventManager()
        {
            return gameEventManager;
        }
        protected InputController GetInputController()
        {
            return inputController;
        }
        protected bool IsVisible(Transform transform)
        {
            Canvas canvas = transform.GetComponent<Canvas>();
            // activeSelf ignores parents, so an active child of an inactive parent still counts as
            // visible.
            return transform.gameObject.activeSelf && (canvas == null || canvas.enabled);
        }
        protected void SetVisible(Transform transform, bool value, bool animate = false)
        {
            if(value)
            {
                Show(transform, animate);
            }
            else
            {
                Hide(transform, animate);
            }
        }
        protected void Show(Transform transform, bool animate = false)
        {
            if(IsVisible(transform))
            {
                return;
            }
            // The captured scale is the target: the tween grows from 0 to 1 times it over 0.25 s,
            // and SetUpdate(true) keeps it running while timeScale is 0.
            Vector3 scale = transform.localScale;
            if(animate)
            {
                DOTween.To((float value)=>{
                    transform.localScale = value * scale;
                }, 0, 1, 0.25f).SetUpdate(true);
            }
            // If only the Canvas was disabled, the object is already active and re-enabling the
            // canvas does the work.
            transform.gameObject.SetActive(true);
            Canvas canvas = transform.GetComponent<Canvas>();
            if(canvas != null)
            {
                canvas.enabled = true;
            }
        }
        protected void Hide(Transform transform, bool animate = false)
        {
            // Unlike Show, this check looks only at activeSelf, so an object hidden through its
            // Canvas still goes through the hide steps.
            if(!transform.gameObject.activeSelf)
            {
                return;
            }
            Vector3 scale = transform.localScale;
            if(animate)
            {
                DOTween.To((float value)=>{
                    transform.localScale = value * scale;
                }, 1, 0, 0.2f).OnComplete(()=>{
                    Canvas canvas = transform.GetComponent<Canvas>();
                    if(canvas != null)
                    {
                        canvas.enabled = false;
                    }
                    else
                    {
                        transform.gameObject.SetActive(false);

                    }
                    transform.localScale = scale;
                }).SetUpdate(true);
            }
            else
            {
                Canvas canvas = transform.GetComponent<Canvas>();
                if(canvas != null)
                {
                    canvas.enabled = false;
                }
                else
                {
                    transform.gameObject.SetActive(false);

                }
            }
        }
        protected Bounds GetRectTransformBounds(RectTransform transform)
        {
            Vector3[] corners = new Vector3[4];
            transform.GetWorldCorners(corners);
            // Starts as a zero-size box at the first corner and grows to enclose the other three,
            // giving a world-space axis-aligned box.
            Bounds bounds = new Bounds(corners[0], Vector3.zero);
            for (int i = 1; i < 4; i++)
            {
                bounds.Encapsulate(corners[i]);
            }
            return bounds;
        }
    }
}
