/*
 * Binds a Slider to the master volume. It sets the slider from the saved value, then on each
 * change applies the value through AudioManager. If the slider carries an AudioSource that is not
 * already playing, it plays that source after 0.1 s as audible feedback.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Logic;

namespace Game.UI
{
    public class VolumeControl
    {
        public void InitMaster(Transform transform)
        {
            InitMaster(transform.GetComponent<Slider>());
        }
        public void InitMaster(Slider slider)
        {
            AudioManager manager = BeanFactory.GetBean<AudioManager>();
            // Set before the listener is added, so initializing the slider does not call
            // SetMasterVolume.
            slider.value = manager.GetMasterVolume();
            AudioSource source = slider.GetComponent<AudioSource>();
            slider.onValueChanged.AddListener((float value)=>{
                manager.SetMasterVolume(value);
                if(source == null)
                {
                    return ;
                }
                if(source.isPlaying)
                {
                    return ;
                }
                source.PlayDelayed(0.1f);
            });
        }
    }
}
