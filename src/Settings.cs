/*
 * Keeps the audio sliders and mute button icons in step with saved preferences and the global
 * listener volume. Sprite index 0 shows the muted icon, index 1 the audible one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    public Sprite[] SoundSprites, MusicSprites;
    public Image SoundButn, MusicButton;
    public Slider MusicSlider, SoundSlider;

    void Start(){
        // Defaults both levels to full volume on first run so the sliders have a value to load.
        if (!PlayerPrefs.HasKey ("Music")) {
            PlayerPrefs.SetFloat("Music", 1);
        }
        if (!PlayerPrefs.HasKey ("Sound")) {
            PlayerPrefs.SetFloat("Sound", 1);
        }
        MusicSlider.value = PlayerPrefs.GetFloat("Music");
        SoundSlider.value = PlayerPrefs.GetFloat("Sound");
        if (AudioListener.volume == 0) {
            SoundButn.sprite = SoundSprites[0];
            MusicButton.sprite = MusicSprites[0];
        } else {
            SoundButn.sprite = SoundSprites[1];
            MusicButton.sprite = MusicSprites[1];
        }
    }

    public void Mute(){
        // Toggles between silent and full volume, replacing any slider-set level.
        if (AudioListener.volume == 0) {
			AudioListener.volume = 1;
            SoundButn.sprite = SoundSprites[1];
            MusicButton.sprite = MusicSprites[1];
        } else {
			AudioListener.volume = 0;
            SoundButn.sprite = SoundSprites[0];
            MusicButton.sprite = MusicSprites[0];
        }
    }

    public void Mute1(){
        Mute();
    }

    public void UpdateAudioSettings(){
        PlayerPrefs.SetFloat("Sound", SoundSlider.value);
        PlayerPrefs.SetFloat("Music", MusicSlider.value);
        // Only the music level sets the global volume here; the sound level is only saved.
        AudioListener.volume = PlayerPrefs.GetFloat("Music");
    }
}
