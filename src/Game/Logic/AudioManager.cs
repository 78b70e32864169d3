/*
 * Loads the main audio mixer, applies the saved master, SFX and music volumes from PlayerPrefs at
 * construction, and lets callers change them. Each setter pushes a decibel value to the mixer and
 * stores the linear value. Volumes are linear 0..1, defaulting to 1, and are mapped through
 * LogarithmicDbTransform onto -80..0 dB. It also finds mixer groups by name for audio sources.
 */
using UnityEngine;
using UnityEngine.Audio;
using Game.Util;

namespace Game.Logic
{
    public class AudioManager
    {
        /// <summary>
        /// Each key is both the PlayerPrefs key and the name of the exposed mixer parameter.
        /// </summary>
        private static readonly string masterVolumeKey = "MasterVolume";
        private static readonly string sfxVolumeKey = "SFXVolume";
        private static readonly string musicVolumeKey = "MusicVolume";
        private AudioMixer gameMixer;

        public AudioManager()
        {
            gameMixer = ResourceLoader.Load<AudioMixer>("Audio/MainAudioMixer");
            gameMixer.SetFloat(masterVolumeKey, LogarithmicDbTransform(GetMasterVolume()));
            gameMixer.SetFloat(sfxVolumeKey, LogarithmicDbTransform(GetSFXVolume()));
            gameMixer.SetFloat(musicVolumeKey, LogarithmicDbTransform(GetMusicVolume()));
        }
        
        #region volume control
        public float GetMasterVolume()
        {
            return PlayerPrefs.GetFloat(masterVolumeKey, 1);
        }
        public float GetSFXVolume()
        {
            return PlayerPrefs.GetFloat(sfxVolumeKey, 1);
        }
        public float GetMusicVolume()
        {
            return PlayerPrefs.GetFloat(musicVolumeKey, 1);
        }
        public void SetMasterVolume(float value)
        {
            Debug.Log("SetMasterVolume : " + value);
            gameMixer.SetFloat(masterVolumeKey, LogarithmicDbTransform(Mathf.Clamp01(value)));
            // The mixer gets the clamped value, while the unclamped argument is what gets saved
            // and later read back.
            PlayerPrefs.SetFloat(masterVolumeKey, value);
        }
        public void SetSFXVolume(float value)
        {
            Debug.Log("SetSFXVolume : " + value);
            gameMixer.SetFloat(sfxVolumeKey, LogarithmicDbTransform(Mathf.Clamp01(value)));
            PlayerPrefs.SetFloat(sfxVolumeKey, value);
        }
        public void SetMusicVolume(float value)
        {
            Debug.Log("SetMusicVolume : " + value);
            gameMixer.SetFloat(musicVolumeKey, LogarithmicDbTransform(Mathf.Clamp01(value)));
            PlayerPrefs.SetFloat(musicVolumeKey, value);
        }
        #endregion

        #region audio mixer group
        public AudioMixerGroup GetMasterAudioMixerGroup()
        {
            // FindMatchingGroups matches by path, so the first match is returned, or null when
            // none match.
            AudioMixerGroup[] groups = gameMixer.FindMatchingGroups("Master");
            return groups != null && groups.Length > 0 ? groups[0] : null;
        }
        public AudioMixerGroup GetSFXAudioMixerGroup()
        {
            AudioMixerGroup[] groups = gameMixer.FindMatchingGroups("SFX");
            return groups != null && groups.Length > 0 ? groups[0] : null;
        }

        #endregion
        private float LogarithmicDbTransform(float volume)
        {
            // Log curve from 0..1 to 0..80, then shifted: 0 gives -80 dB, 1 gives 0 dB, and 0.5
            // gives ln(45.5)/ln(90)*80 ≈ 67.9, so about -12.1 dB.
            volume = Mathf.Log(89 * volume + 1) / Mathf.Log(90) * 80;
            return volume - 80;
        }
    }
}
