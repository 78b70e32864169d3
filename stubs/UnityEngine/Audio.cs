// Stand-in for Unity's AudioClip and AudioSource, and UnityEngine.Audio's AudioMixer and
// AudioMixerGroup. Nothing is heard: a source keeps what it plays and for how long (its time runs
// in Engine.Frame), and a mixer keeps the floats it is given.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float delay;
        // PlayOneShot does not change clip; the longest one-shot still sounding keeps isPlaying.
        private float oneShotLeft;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1;

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time { get; private set; }

        public bool isPlaying => playing || oneShotLeft > 0;

        public void Play()
        {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            time = 0;
            this.delay = delay;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                oneShotLeft = Math.Max(oneShotLeft, clip.length);
            }
        }

        public void Stop()
        {
            playing = false;
            time = 0;
            delay = 0;
            oneShotLeft = 0;
        }

        // Real (unscaled) time passes for audio; at the clip's end it stops unless it loops.
        internal void Advance(float dt)
        {
            oneShotLeft = Math.Max(0, oneShotLeft - dt);
            if (!playing)
            {
                return;
            }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                {
                    return;
                }
                dt = -delay;
                delay = 0;
            }
            time += dt;
            if (clip == null || time >= clip.length)
            {
                if (loop && clip != null && clip.length > 0)
                {
                    time %= clip.length;
                }
                else
                {
                    playing = false;
                    time = 0;
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal readonly string path;

        internal AudioMixerGroup(string path)
        {
            this.path = path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }
    }

    // A mixer loaded from resources has the groups Master, Master/SFX and Master/Music.
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly AudioMixerGroup[] groups;

        internal AudioMixer(string name)
        {
            this.name = name;
            groups = new[] { new AudioMixerGroup("Master"), new AudioMixerGroup("Master/SFX"), new AudioMixerGroup("Master/Music") };
        }

        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return floats.TryGetValue(name, out value);
        }

        // As in Unity, the groups whose path contains subPath.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return Array.FindAll(groups, group => group.path.Contains(subPath));
        }
    }
}
