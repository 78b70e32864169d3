/*
 * Holds the intro menu behind a privacy acceptance stored in PlayerPrefs, and shows the privacy
 * and user texts in an embedded web view. On setup it starts the LevelManager at once if
 * acceptance was stored earlier; otherwise it shows the pane. Accepting stores the flag, hides the
 * pane and starts the LevelManager. Rejecting quits the application, and SHOW_PRIVACY brings the
 * pane back later.
 */
using Game.Domain;
using Game.Logic;
using Game.UI;
using Game.Util;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace Exp.UI
{
    public class PrivacyPane : UISupport
    {
        private static readonly string ACCEPT_KEY = "privacy_accept";

        private Transform pane;
        private Transform browser;
        private WebViewObject webView;

        protected override void InitUI(GameEvent gameEvent = null)
        {
            Transform uiCanvas = GameObject.Find("UI Canvas").transform;

            pane = uiCanvas.Find("PrivacyPane");

            InitButtons();

            InitBrowser();

            // PlayerPrefs.GetInt returns 0 for a missing key, so a first run, or a run after
            // SettingPane deletes all prefs, shows the pane.
            if (PlayerPrefs.GetInt(ACCEPT_KEY) > 0)
            {
                StartGame();
            }
            else
            {
                Show();
            }

            // Showing the pane again leaves the stored flag as it is, but accepting again calls
            // StartGame a second time.
            GetGameEventManager().AddListener(ExpGameEvent.SHOW_PRIVACY, Show);
        }

        private void Show(GameEvent gameEvent = null)
        {
            Show(pane);
        }

        private void InitButtons()
        {
            Button acceptButton = pane.Find("CenterPane/AcceptButton").GetComponent<Button>();
            acceptButton.onClick.AddListener(Accept);

            Button rejectButton = pane.Find("CenterPane/RejectButton").GetComponent<Button>();
            rejectButton.onClick.AddListener(() => Application.Quit());

            Toggle read = pane.Find("CenterPane/ReadToggle").GetComponent<Toggle>();
            // Accept can be pressed only while the read toggle is on. The next line sets the
            // starting state to match the toggle, since the listener fires only on later changes.
            read.onValueChanged.AddListener((value) => acceptButton.interactable = value);
            acceptButton.interactable = read.isOn;

            Button privacyButton = pane.Find("CenterPane/Content/Footer/Privacy").GetComponent<Button>();
            privacyButton.onClick.AddListener(() => OpenHtml("Html/privacy"));

            Button userButton = pane.Find("CenterPane/Content/Footer/User").GetComponent<Button>();
            userButton.onClick.AddListener(() => OpenHtml("Html/user"));
        }

        private void Accept()
        {
            PlayerPrefs.SetInt(ACCEPT_KEY, 1);

            Hide(pane);

            StartGame();
        }

        private void StartGame()
        {
            BeanFactory.GetBean<LevelManager>().Start();
        }

        private void InitBrowser()
        {
            try
            {
                Debug.Log("init browser");
                browser = pane.Find("BrowserPane");
                Button close = browser.Find("CloseButton").GetComponent<Button>();
                close.onClick.AddListener(() =>
                {
                    webView.SetVisibility(false);
                    Hide(browser);
                });

                webView = browser.Find("WebView").GetComponent<WebViewObject>();
                webView.Init();
                Bounds bounds = GetRectTransformBounds(webView.GetComponent<RectTransform>());
                // Margins go in as left, top, right and bottom, each inset by 6. Top and right are
                // measured from the screen's top and right edges, so a screen height of 1920 with
                // a bounds max y of 1700 gives a top margin of 226.
                webView.SetMargins((int)bounds.min.x + 6, (int)(Screen.height - bounds.max.y) + 6, (int)(Screen.width - bounds.max.x) + 6, (int)bounds.min.y + 6);
            }
            catch (System.Exception e)
            {
                // A failure is logged as a warning so the rest of the pane still sets up; browser
                // or webView may then be left unset.
                Debug.LogWarning("init browser error : e=" + e);
            }
        }

        private void OpenHtml(string name)
        {
            Show(browser);

            // name is a Resources path to a TextAsset, such as "Html/privacy", and its text is
            // loaded into the web view as HTML.
            TextAsset content = ResourceLoader.Load<TextAsset>(name);
            webView.LoadHTML(content.text, "");
            webView.SetVisibility(true);
        }
    }
}
