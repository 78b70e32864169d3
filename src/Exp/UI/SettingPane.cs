/*
 * Builds the settings pane, which is hidden at setup and shown on SHOW_SETTING. It holds master
 * volume, language, cache clearing, guide and privacy controls. Every way out hides the pane and
 * broadcasts SHOW_INTRO_MENU; for the guide and privacy buttons, the broadcast carries the next
 * event's name as payload.
 */
using Game.Domain;
using Game.Logic;
using Game.UI;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class SettingPane:UISupport
    {
        private Transform pane;

        public SettingPane()
        {
            GetGameEventManager().AddListener(ExpGameEvent.SHOW_SETTING,OnShow);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            // The leading slash makes GameObject.Find match only a root object named "UI Canvas".
            Transform uiCanvas = GameObject.Find("/UI Canvas").transform;

            pane = uiCanvas.Find("SettingPane");

            Hide(pane);
            
            Button closeBtn = pane.Find("CenterPane/CloseButton").GetComponent<Button>();
            closeBtn.onClick.AddListener(()=>OnHide());

            Transform soundSlider = pane.Find("CenterPane/VLayout/SoundControl/Slider");
            BeanFactory.GetBean<VolumeControl>().InitMaster(soundSlider);

            Button clearCache = pane.Find("CenterPane/VLayout/DevControl/CleanCache").GetComponent<Button>();
            clearCache.onClick.AddListener(ClearCache);

            Transform languageSelect = pane.Find("CenterPane/VLayout/LanguageControl/Dropdown");
            BeanFactory.GetBean<LanguageControl>().Init(languageSelect);

            Button userGuide = pane.Find("CenterPane/VLayout/UserControl/UserGuide").GetComponent<Button>();
            userGuide.onClick.AddListener(()=>OnHide(ExpGameEvent.SHOW_GUIDE));

            Button privacyPolicy = pane.Find("CenterPane/VLayout/UserControl/PrivacyPolicy").GetComponent<Button>();
            privacyPolicy.onClick.AddListener(()=>OnHide(ExpGameEvent.SHOW_PRIVACY));
        }

        private void ClearCache()
        {
            // Deleting every PlayerPrefs key also clears PrivacyPane's acceptance flag, so the
            // privacy pane shows on its next setup; LevelManager then returns to the intro menu.
            PlayerPrefs.DeleteAll();
            BeanFactory.GetBean<LevelManager>().IntroMenu();
        }

        private void OnShow(GameEvent gameEvent = null)
        {
            Show(pane);
        }

        /// <summary>
        /// redirect is null for the close button. The guide and privacy buttons pass SHOW_GUIDE or
        /// SHOW_PRIVACY as payload instead of broadcasting those events themselves.
        /// </summary>
        private void OnHide(string redirect = null)
        {
            Hide(pane);
            GetGameEventManager().Broadcast(ExpGameEvent.SHOW_INTRO_MENU,redirect);
        }
    }
}
