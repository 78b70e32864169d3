/*
 * Spawns short-lived particle and sound effects under a shared root container and schedules their
 * removal on the GameTimer. AddParticle instantiates a prefab from PrefabFactory, plays it and can
 * rescale its particle systems. AddSound builds a GameObject with an AudioSource routed to a mixer
 * group, which is the SFX group by default. Timed effects are destroyed by RemoveEffect when their
 * callback fires; looping sounds get no callback, so the caller must destroy the returned object.
 */
using UnityEngine;
using UnityEngine.Audio;
using Game.Logic;

namespace Game.Render
{
    public class EffectSupport
    {
        private Transform effectContainer;
        /// <summary>
        /// Read only when the container has to be found or created, so renaming it affects only
        /// later lookups.
        /// </summary>
        private string containerName = "Effects";
        private GameTimer gameTimer;
        private PrefabFactory prefabFactory;
        private AudioManager audioManager;

        public EffectSupport()
        {
            // Dependencies are resolved at construction, so BeanFactory must already provide them.
            gameTimer = BeanFactory.GetBean<GameTimer>();
            prefabFactory = BeanFactory.GetBean<PrefabFactory>();
            audioManager = BeanFactory.GetBean<AudioManager>();
        }

        public GameObject AddParticle(Vector3 position, string prefabName, float duration = 1.5f, float scale = 1)
        {
            GameObject particleObj = GameObject.Instantiate(prefabFactory.GetPrefab(prefabName), GetEffectContainer());
            particleObj.name = "Particle_" + prefabName;
            particleObj.transform.position = position;
            ParticleSystem particle = particleObj.GetComponent<ParticleSystem>();
            if(particle != null)
            {
                particle.Play();
            }
            // GetComponentsInChildren includes the root, and each system switches to Hierarchy
            // scaling so transform scale applies. Scales compound down the tree: with scale 2, a
            // nested child system ends up 4 times larger in world space.
            if(scale != 1)
            {
                foreach(ParticleSystem childParticle in particleObj.GetComponentsInChildren<ParticleSystem>())
                {
                    ParticleSystem.MainModule mainModule = childParticle.main;
                    mainModule.scalingMode = ParticleSystemScalingMode.Hierarchy;
                    childParticle.transform.localScale = new Vector3(scale, scale, scale);
                }
            }
            // Removed after duration seconds whether or not the particles have finished; the
            // default is 1.5 s.
            gameTimer.AddCallback(RemoveEffect, duration, particleObj);
            return particleObj;
        }


        // < 0 loop 
        // == 0 default duration
        // > 0 playback duration
        public GameObject AddSound(AudioClip audioClip, AudioMixerGroup audioGroup = null, float volume = 1, float duration = 0)
        {
            return AddSound(Vector3.zero, audioClip, audioGroup, volume, duration);
        }

        public GameObject AddSound(Vector3 position, AudioClip audioClip, AudioMixerGroup audioGroup = null, float volume = 1, float duration = 0)
        {
            if(audioClip == null)
            {
                Debug.LogError("audioClip is null");
                return null;
            }
            GameObject audioObj = new GameObject("Audio_" + audioClip.name);
            audioObj.transform.position = position;
            // Assigning parent keeps world position, so position stays in world space.
            audioObj.transform.parent = GetEffectContainer();
            AudioSource audioSource = audioObj.AddComponent<AudioSource>();
            audioSource.volume = volume;
            if(audioGroup != null)
            {
                audioSource.outputAudioMixerGroup = audioGroup;
            }
            else
            {
                audioSource.outputAudioMixerGroup = audioManager.GetSFXAudioMixerGroup();
            }
            if(duration < 0) // forever
            {
                audioSource.clip = audioClip;
                audioSource.loop = true;
                audioSource.Play();
            }
            else
            {
                // PlayOneShot multiplies its volume by the source volume set above, so volume 0.5
                // plays at 0.25.
                audioSource.PlayOneShot(audioClip, volume);
                if(duration == 0)
                {
                    // Zero means the clip's own length; a positive duration shorter than the clip
                    // cuts playback short when the object is destroyed.
                    duration = audioClip.length;
                }
                gameTimer.AddCallback(RemoveEffect, duration, audioObj);
            }    
            return audioObj;        
        }

        public void RemoveEffect(GameObject gameObject)
        {
            Debug.Log("remove effect : " + gameObject.name);
            GameObject.Destroy(gameObject);
        }
       
        private Transform GetEffectContainer()
        {
            // Unity's overloaded null check also treats a destroyed container as null, so a new
            // one is found or created.
            if(effectContainer == null)
            {
                GameObject containerObj = GameObject.Find("/" + containerName);
                if(containerObj == null)
                {
                    containerObj = new GameObject(containerName);
                }
                effectContainer = containerObj.transform;
            }
            return effectContainer;
        }

        public void SetContainerName(string name)
        {
            this.containerName = name;
        }
    }
}
