// Stands in for the Unity player: starts the game at the scene Splash, runs frames of 1/60 s and
// carries out the typed commands of shared/DESIGN.md (wait, click, slide, pick, tap, look, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GamePlayer
{
    public class Session
    {
        private const float FRAME = 1f / 60;
        private readonly TextWriter output;
        private bool quit;

        public Session(TextWriter output)
        {
            this.output = output;
            Engine.Out = output;
            Engine.SceneBuilder = Scenes.Build;
            Engine.Start("Splash");
        }

        // Runs one command line; false once the game has quit.
        public bool Run(string line)
        {
            if (quit || Engine.Quit)
            {
                return false;
            }
            output.WriteLine("> " + line);
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            // slide and pick take the path, then a value after the last space.
            int last = arg.LastIndexOf(' ');
            string path = last < 0 ? arg : arg.Substring(0, last);
            string value = last < 0 ? "" : arg.Substring(last + 1);
            try
            {
                // Time passes only inside commands: wait runs Math.Round(seconds × 60) frames, so
                // wait 0.5 runs 30 and wait 0 runs none; click, slide, pick and tap run one frame;
                // look and quit run none, unlike a real player, whose frames keep coming.
                switch (command)
                {
                    case "":
                        break;
                    case "wait":
                        for (int i = (int)Math.Round(Number(arg) * 60); i > 0 && !Engine.Quit; i--)
                        {
                            Engine.Frame(FRAME);
                        }
                        break;
                    case "click":
                        Click(arg);
                        break;
                    case "slide":
                        Slider slider = Get<Slider>(path);
                        if (slider != null)
                        {
                            slider.value = Number(value);
                        }
                        Engine.Frame(FRAME);
                        break;
                    case "pick":
                        Dropdown dropdown = Get<Dropdown>(path);
                        if (dropdown != null)
                        {
                            dropdown.value = (int)Number(value);
                        }
                        Engine.Frame(FRAME);
                        break;
                    case "tap":
                        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                        Engine.Pointer(true, centre);
                        Engine.Frame(FRAME);
                        Engine.Pointer(false, centre);
                        break;
                    case "look":
                        Look();
                        break;
                    case "quit":
                        quit = true;
                        break;
                    default:
                        output.WriteLine("unknown command: " + line);
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return !quit && !Engine.Quit;
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private void Click(string path)
        {
            GameObject obj = Find(path);
            Button button = obj == null ? null : obj.GetComponent<Button>();
            Toggle toggle = obj == null ? null : obj.GetComponent<Toggle>();
            string why = obj == null ? "not found" : button == null && toggle == null ? "no Button or Toggle"
                : !obj.activeInHierarchy ? "inactive" : button != null && !button.interactable ? "not interactable" : null;
            if (why != null)
            {
                output.WriteLine("not clickable: " + path + " (" + why + ")");
            }
            else if (button != null)
            {
                // Calls onClick directly, skipping the EventSystem raycast that a real pointer
                // goes through, so a button under another active panel still responds here, where
                // on a device that panel could take the tap.
                button.onClick.Invoke();
            }
            else
            {
                // Flips isOn even when the Toggle is not interactable, whereas Unity's Toggle
                // ignores clicks then.
                toggle.isOn = !toggle.isOn;
            }
            Engine.Frame(FRAME);
        }

        private T Get<T>(string path) where T : Component
        {
            GameObject obj = Find(path);
            T component = obj == null ? null : obj.GetComponent<T>();
            string why = obj == null ? "not found" : component == null ? "no " + typeof(T).Name : !obj.activeInHierarchy ? "inactive" : null;
            if (why != null)
            {
                output.WriteLine("not usable: " + path + " (" + why + ")");
                return null;
            }
            return component;
        }

        // The object at PATH as GameObject.Find takes it (a leading '/' names a root), inactive ones too.
        private static GameObject Find(string path)
        {
            foreach (KeyValuePair<string, GameObject> entry in Walk(false))
            {
                // GameObject.Find skips inactive objects, but this match does not, so a hidden
                // pane is reported as inactive rather than not found.
                if (path.StartsWith("/") ? entry.Key == path.Substring(1) : entry.Key == path || entry.Key.EndsWith("/" + path))
                {
                    return entry.Value;
                }
            }
            return null;
        }

        // Every object of the active scene with its full path, depth first; active ones only if asked.
        private static IEnumerable<KeyValuePair<string, GameObject>> Walk(bool activeOnly)
        {
            Stack<KeyValuePair<string, GameObject>> stack = new Stack<KeyValuePair<string, GameObject>>();
            GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
            for (int i = roots.Length - 1; i >= 0; i--)
            {
                stack.Push(new KeyValuePair<string, GameObject>(roots[i].name, roots[i]));
            }
            while (stack.Count > 0)
            {
                KeyValuePair<string, GameObject> entry = stack.Pop();
                if (activeOnly && !entry.Value.activeSelf)
                {
                    continue;
                }
                yield return entry;
                Transform transform = entry.Value.transform;
                for (int i = transform.childCount - 1; i >= 0; i--)
                {
                    GameObject child = transform.GetChild(i).gameObject;
                    stack.Push(new KeyValuePair<string, GameObject>(entry.Key + "/" + child.name, child));
                }
            }
        }

        private void Look()
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (KeyValuePair<string, GameObject> entry in Walk(true))
            {
                foreach (string shown in Shows(entry.Value))
                {
                    output.WriteLine(entry.Key + ": " + shown);
                }
            }
        }

        // What an active object shows: its controls, texts, sprite, sounds, web page and effects.
        private static IEnumerable<string> Shows(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button != null)
            {
                yield return button.interactable ? "button" : "button (not interactable)";
            }
            Toggle toggle = obj.GetComponent<Toggle>();
            if (toggle != null)
            {
                yield return "toggle " + (toggle.isOn ? "on" : "off");
            }
            Slider slider = obj.GetComponent<Slider>();
            if (slider != null)
            {
                yield return "slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            Dropdown dropdown = obj.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.value < dropdown.options.Count)
            {
                yield return "dropdown " + dropdown.options[dropdown.value].text;
            }
            string text = obj.GetComponent<Text>()?.text ?? obj.GetComponent<TextMeshProUGUI>()?.text;
            if (!string.IsNullOrEmpty(text))
            {
                yield return "text \"" + text.Replace("\n", "\\n") + "\"";
            }
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null)
            {
                Vector3 p = obj.transform.position;
                yield return string.Format(CultureInfo.InvariantCulture, "sprite {0} at ({1:0.00}, {2:0.00})", sprite.sprite.name, p.x, p.y);
            }
            foreach (AudioSource audio in obj.GetComponents<AudioSource>())
            {
                if (audio.isPlaying)
                {
                    // PlayOneShot leaves the clip unset; EffectSupport names such objects Audio_<clip>.
                    yield return "audio " + (audio.clip == null ? "one-shot" : audio.clip.name);
                }
            }
            WebViewObject web = obj.GetComponent<WebViewObject>();
            if (web != null && web.Visible && web.Html != null)
            {
                yield return "web " + Title(web.Html);
            }
            if (obj.GetComponent<PlayableDirector>()?.state == PlayState.Playing)
            {
                yield return "timeline playing";
            }
            if (obj.GetComponent<UIParticle>()?.IsPlaying == true)
            {
                yield return "particles playing";
            }
        }

        // The page's first line of text, its tags left out.
        private static string Title(string html)
        {
            foreach (string line in Regex.Replace(html, "<[^>]*>", "").Split('\n'))
            {
                if (line.Trim().Length > 0)
                {
                    return line.Trim();
                }
            }
            return "";
        }
    }
}
