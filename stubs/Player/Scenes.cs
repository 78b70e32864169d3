// Stands in for the Unity scenes (Splash, IntroMenu, GameLevel) and the prefab Prefabs/Home: the
// player builds their objects with the names, hierarchy and components that the scripts look up.
using System;
using Coffee.UIExtensions;
using Exp.Scene;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace GamePlayer
{
    public static class Scenes
    {
        private const string SETTING = "SettingPane/CenterPane/VLayout/";
        private const string PRIVACY = "PrivacyPane/CenterPane/";
        private const string START = "GameStartPane/";
        private const string FINISH = "GameFinishPane/";
        private const string UPGRADE = "UpgradePane/";

        public static void Build(string scene)
        {
            Camera camera = Add(null, "Main Camera", typeof(Camera)).GetComponent<Camera>();
            camera.tag = "MainCamera";
            camera.orthographic = true;
            camera.orthographicSize = 5;
            GameObject controller = Add(null, "GameController", typeof(AudioSource));
            AudioSource music = controller.GetComponent<AudioSource>();
            music.clip = Resources.Load<AudioClip>("Audio/BgMusic");
            music.loop = true;
            if (scene == "IntroMenu")
            {
                BuildWorld();
                BuildIntroMenu(Add(null, "UI Canvas").transform);
                controller.AddComponent<IntroMenuScene>();
            }
            else if (scene == "GameLevel")
            {
                BuildWorld();
                Transform rival = Add(null, "BitRole", typeof(AudioSource)).transform;
                rival.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/EngineStart");
                AddSprite(rival, "Model", "Rival", typeof(Animator));
                BuildGameLevel(Add(null, "UI Canvas").transform);
                controller.AddComponent<GameLevelScene>();
            }
            else
            {
                // Any other name, Splash or not, builds this splash set-up; Unity's
                // SceneManager.LoadScene refuses a scene that is not in the build.
                controller.AddComponent<SplashScene>();
            }
        }

        // The road, the courier and the Home prefab, in both scenes that draw the street.
        private static void BuildWorld()
        {
            Transform player = Add(null, "Player").transform;
            AddSprite(player, "Model", "Car", typeof(Animator));
            AddSprite(player, "Goods", null);
            AddSprite(player, "Popover", "Popover", typeof(Animator));
            AddSprite(null, "Road/0", "Road");
            AddSprite(null, "Road/1", "Road");

            Transform home = Add(null, "Home").transform;
            AddSprite(home, "Goods", null);
            AddSprite(home, "Popover", "Popover");
            Add(home, "Bucket", typeof(Animator));
            AddSprite(home, "Model", "Home", typeof(Animator));
            Engine.Prefab("Prefabs/Home", home.gameObject);
        }

        private static void BuildIntroMenu(Transform ui)
        {
            Many(ui, typeof(Button), "ButtonPane/StartButton", "ButtonPane/ExitButton", "ButtonPane/SettingButton",
                "ButtonPane/CommentButton", "ButtonPane/ShareButton", "ScoreLabel", "LevelLabel",
                "PlayerSelect/Prev", "PlayerSelect/Next", "PlayerSelect/Level",
                "SettingPane/CenterPane/CloseButton", SETTING + "DevControl/CleanCache",
                SETTING + "UserControl/UserGuide", SETTING + "UserControl/PrivacyPolicy",
                "LevelGallery/CenterPane/CloseButton",
                PRIVACY + "AcceptButton", PRIVACY + "RejectButton", PRIVACY + "Content/Footer/Privacy",
                PRIVACY + "Content/Footer/User", "PrivacyPane/BrowserPane/CloseButton",
                "GuidePane/CloseButton", "CommentPane/CenterPane/GoButton", "CommentPane/CenterPane/CloseButton");
            Many(ui, typeof(Text), "Version", "ScoreLabel/Text", "LevelLabel/Text", "PlayerSelect/Level/Text",
                "LevelGallery/CenterPane/Score/Value", "LevelGallery/CenterPane/Title/Text");
            Add(ui, PRIVACY + "ReadToggle", typeof(Toggle)).GetComponent<Toggle>().isOn = false;
            Add(ui, SETTING + "SoundControl/Slider", typeof(Slider), typeof(AudioSource))
                .GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/UIForward");
            Dropdown language = Add(ui, SETTING + "LanguageControl/Dropdown", typeof(Dropdown)).GetComponent<Dropdown>();
            language.options.Add(new Dropdown.OptionData("English"));
            language.options.Add(new Dropdown.OptionData("中文"));
            Add(ui, "PrivacyPane/BrowserPane/WebView", typeof(RectTransform), typeof(WebViewObject));
            Hide(ui, "PrivacyPane/BrowserPane", "PrivacyPane", "GuidePane", "CommentPane");
        }

        private static void BuildGameLevel(Transform ui)
        {
            Many(ui, typeof(Button), START + "ButtonsPane/StartButton", START + "ButtonsPane/ExitButton",
                START + "CenterPane/Ad", "PauseButton", "GamePauseMenu/ButtonsPane/ResumeButton",
                "GamePauseMenu/ButtonsPane/ResetButton", "GamePauseMenu/ButtonsPane/MainMenuButton",
                FINISH + "ButtonsPane/ResetButton", FINISH + "ButtonsPane/MainMenuButton", FINISH + "ScorePane/Ad",
                "GuidePane/CloseButton", "PropPane/Time", "PropPane/Finger", "HpLabel/Image",
                UPGRADE + "ButtonsPane/OkButton");
            Many(ui, typeof(Text), "TimeLabel/Text", "DebugLabel/Text", START + "Title/Text",
                START + "CenterPane/Hp/Value", START + "CenterPane/Finger/Value", START + "CenterPane/Time/Value",
                START + "CenterPane/Ad/Tip", "GamePauseMenu/Title", FINISH + "Title/Text",
                FINISH + "ScorePane/Send/Value", FINISH + "ScorePane/Score/Value", FINISH + "ScorePane/Rank/Item1/Value",
                FINISH + "ScorePane/Rank/Item2/Value", FINISH + "ScorePane/Rank/Item3/Value", FINISH + "ScorePane/Ad/Tip",
                "MsgPane/Title", "MsgPane/Value", "PropPane/Time/Count", "PropPane/Finger/Count",
                UPGRADE + "CenterPane/PrevLevel/Text", UPGRADE + "CenterPane/CurrentLevel/Text",
                UPGRADE + "CenterPane/CurrentScore/Text", UPGRADE + "CenterPane/NextScore/Text");
            Many(ui, typeof(TextMeshProUGUI), "MissionLabel/Text", "HpLabel/Text", "SendLabel/Text");
            Many(ui, typeof(UIParticle), FINISH + "ConfettiPane", UPGRADE + "ConfettiPane");
            Add(ui, "Countdown", typeof(PlayableDirector));
            Hide(ui, "GuidePane");
        }

        // Finds or makes the object at PATH under PARENT (a root when PARENT is null) and adds the components.
        private static GameObject Add(Transform parent, string path, params Type[] components)
        {
            foreach (string name in path.Split('/'))
            {
                Transform child = parent == null ? GameObject.Find("/" + name)?.transform : parent.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.parent = parent;
                }
                parent = child;
            }
            foreach (Type component in components)
            {
                parent.gameObject.AddComponent(component);
            }
            return parent.gameObject;
        }

        private static void Many(Transform parent, Type component, params string[] paths)
        {
            foreach (string path in paths)
            {
                Add(parent, path, component);
            }
        }

        // A SpriteRenderer with a blank 100x100 placeholder sprite of that name (none when null).
        private static void AddSprite(Transform parent, string path, string sprite, params Type[] components)
        {
            SpriteRenderer renderer = Add(parent, path, components).AddComponent<SpriteRenderer>();
            if (sprite != null)
            {
                // Sprite.Create's default of 100 pixels per unit makes each placeholder one world
                // unit square, whatever size the real art has.
                renderer.sprite = UnityEngine.Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
                renderer.sprite.name = sprite;
            }
        }

        private static void Hide(Transform parent, params string[] paths)
        {
            foreach (string path in paths)
            {
                parent.Find(path).gameObject.SetActive(false);
            }
        }
    }
}
