/*
 * Settings screen that loads its sliders and toggle from SoundManager on Start and writes each
 * change back; slider values are truncated to whole volume levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {

    public Slider MusicSlider;
    public Slider SoundFXSlider;
    public Toggle MuteToggle;
    public AudioClip SliderSound;
	
	private void Start () {
        MusicSlider.value = Singleton<SoundManager>.Instance.MusicVolume;
        SoundFXSlider.value = Singleton<SoundManager>.Instance.SoundFXVolume;
        MuteToggle.isOn = Singleton<SoundManager>.Instance.Mute;
	}

    public void MuteToggleChanged()
    {
        Singleton<SoundManager>.Instance.Mute = MuteToggle.isOn;
    }

    public void MusicSliderChanged()
    {
        Singleton<SoundManager>.Instance.MusicVolume = (int)MusicSlider.value;
    }

    public void SoundFXSliderChanged()
    {
        Singleton<SoundManager>.Instance.SoundFXVolume = (int)SoundFXSlider.value;
    }

    /// <summary>
    /// Plays SliderSound once dragging ends, so the new effects volume can be heard.
    /// </summary>
    public void SoundFXSliderEndDrag()
    {
        Singleton<SoundManager>.Instance.PlaySfx(SliderSound);
    }

}
