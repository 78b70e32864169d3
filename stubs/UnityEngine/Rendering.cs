// Stand-in for Unity's Camera, SpriteRenderer, Animator, ParticleSystem and
// UnityEngine.Playables.PlayableDirector. Nothing is drawn or animated: they keep the state the
// scripts set, for the player to read.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5;

        public float aspect => Screen.width / (float)Screen.height;

        // The first enabled camera, active in the active scene, on an object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                Scene scene = SceneManager.GetActiveScene();
                if (scene == null)
                {
                    return null;
                }
                foreach (GameObject root in scene.roots)
                {
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>())
                    {
                        if (camera.enabled && camera.gameObject.tag == "MainCamera")
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public bool enabled { get; set; } = true;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        /// <summary>
        /// This does nothing here. In Unity it sets the trigger parameter, which stays set until a
        /// transition uses it or ResetTrigger clears it.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy
    }

    public class ParticleSystem : Component
    {
        private ParticleSystemScalingMode scalingMode;

        public MainModule main => new MainModule(this);

        /// <summary>
        /// This does nothing here. In Unity it starts the system emitting.
        /// </summary>
        public void Play()
        {
        }

        // As in Unity, a handle on the system: setting a copy's value changes the system.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public ParticleSystemScalingMode scalingMode
            {
                get => system.scalingMode;
                set => system.scalingMode = value;
            }
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }

        public void Play()
        {
            state = PlayState.Playing;
        }
    }
}
