/*
 * Shows the level gallery, with the total score and current level name, when SHOW_LEVEL_GALLERY is
 * broadcast. Closing it hides the pane and broadcasts SHOW_INTRO_MENU with a null redirect. The
 * intro menu then restores its buttons and resumes its timer.
 */
using Exp.Domain;
using Exp.Logic;
using Exp.Render;
using Game.Domain;
using Game.Logic;
using Game.Render;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class LevelGallery : UISupport
    {
        private Transform pane;
        private ScoreManager scoreManager = BeanFactory.GetBean<ScoreManager>();

        public LevelGallery()
        {
            GetGameEventManager().AddListener(ExpGameEvent.SHOW_LEVEL_GALLERY, OnShow);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            // The leading slash limits the lookup to a root-level object.
            var ui = GameObject.Find("/UI Canvas").transform;
            pane = ui.Find("LevelGallery");
            Hide(pane);
            var closeButton = pane.Find("CenterPane/CloseButton").GetComponent<Button>();
            closeButton.onClick.AddListener(() => {OnHide(null);});
            var scoreText = pane.Find("CenterPane/Score/Value").GetComponent<Text>();
            // Score and title are filled once at setup, not on each show.
            scoreText.text = scoreManager.GetScoreTotal().ToString();
            var titleText = pane.Find("CenterPane/Title/Text").GetComponent<Text>();
            titleText.text = scoreManager.GetLevelName();
        }

        private void OnShow(GameEvent gameEvent = null)
        {
            Show(pane);
        }

        private void OnHide(string redirect = null)
        {
            Hide(pane);
            // A non-null redirect would make IntroMenuUI broadcast that event instead of showing
            // its buttons.
            GetGameEventManager().Broadcast(ExpGameEvent.SHOW_INTRO_MENU, redirect);
        }
    }    
}
