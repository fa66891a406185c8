/*
 * Manages in-race audio: it owns the sources for music, pause, button and result sounds, applies
 * the saved music and sound volumes to them and to their sliders, and saves slider changes to the
 * same prefs the menus use. The music slider drives Pause and GPSource; the sound slider drives
 * Btn, LevelCompFailed and RGSK.SoundManager's source, and also sets the player car's engine and
 * nitro spatialBlend. Car changes wait for AfterInstantePlayer, which runs 6 seconds after Start
 * and sets isStart.
 */
using UnityEngine;
using UnityEngine.UI;
public class Sounds : MonoBehaviour {

    public AudioSource LevelCompFailed;
    public AudioSource Pause;
    public AudioSource Btn;
    public AudioSource GPSource;
    public AudioClip LevelCompleteSound;
    public AudioClip LevelFailedSound;
    public AudioClip BtnSound;
    public AudioClip PauseSound;
    public AudioClip GP;
    public Slider musics;
    public Slider sounds;
    public Image MusicSliderImage;
    public Image SoundSliderImage;
    bool isStart = false;
    /// <summary>
    /// Set in Awake so other scripts can reach this component; a later Awake replaces it.
    /// </summary>
    public static Sounds instance;

    void Awake()
    {
        instance = this;
        isStart = false;
    }
    void Start()
    {
        // Delays the first car lookup by 6 seconds; until then isStart stays false and slider
        // changes skip the car.
        Invoke("AfterInstantePlayer", 6);
        SoundVolumeSetting();
    }

    void AfterInstantePlayer()
    {
        isStart = true;
        if (PlayerPrefs.GetInt("StartSoundVolume") == 1)
        {
            // The blend is 1 minus the volume for volumes from 0 to 1, so volume 0.8 gives 0.2 and
            // louder settings make the engine sound more 2D; an unsaved volume uses 0.2.
            GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().engineAudioSource.spatialBlend = Mathf.Abs(PlayerPrefs.GetFloat("SoundVolume") - 1);
            GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().nitroAudioSource.spatialBlend = Mathf.Abs(PlayerPrefs.GetFloat("SoundVolume") - 1);
        }
        else
        {
            GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().engineAudioSource.spatialBlend = 0.2f;
            GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().nitroAudioSource.spatialBlend = 0.2f;
        }
    }
    public void PlayGPMusic()
    {
        // Assigns the clip each time, and Play restarts it from the beginning.
        GPSource.clip = GP;
        GPSource.Play();

    }

    public void StopGPMusic()
    {
        GPSource.Stop();

    }

    public void PlayLevelComSound()
    {
        // The complete and failed sounds share one source, so playing one replaces the other.
        LevelCompFailed.clip = LevelCompleteSound;
        LevelCompFailed.Play();
    }
    public void PlayLevelFailedSound()
    {
        LevelCompFailed.clip = LevelFailedSound;
        LevelCompFailed.Play();
    }

    public void PlayBtnClick()
    {
        Btn.PlayOneShot(BtnSound);
    }

    public void PlayPauseSound()
    {
        Pause.clip = PauseSound;

        Pause.Play();
    }

    public void StopPauseSound()
    {
        Pause.Stop();
    }
    public void onMusicVolumeChange()
    {
        PlayerPrefs.SetInt("StartMusicVolume", 1);
        MusicSliderImage.fillAmount = musics.value;
        Pause.volume = musics.value;
        GPSource.volume = musics.value;
        PlayerPrefs.SetFloat("MusicVolume", musics.value);
    }
    public void onSoundVolumeChange()
    {
        PlayerPrefs.SetInt("StartSoundVolume", 1);
        SoundSliderImage.fillAmount = sounds.value;
        Btn.volume = sounds.value;
        LevelCompFailed.volume = sounds.value;
        // Until AfterInstantePlayer runs, the car is left alone; that method then sets its blend
        // from the saved value.
        if (isStart)
        {
            GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().engineAudioSource.spatialBlend = Mathf.Abs(sounds.value - 1);
            GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().nitroAudioSource.spatialBlend = Mathf.Abs(sounds.value - 1);
        }
        RGSK.SoundManager.instance.audioSource.volume = sounds.value;
        PlayerPrefs.SetFloat("SoundVolume", sounds.value);
    }

    /// <summary>
    /// Mutes the engine and nitro on the object tagged Player; UnMuteCarSounds turns them back on.
    /// </summary>
    public void MuteCarSounds()
    {
        GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().engineAudioSource.mute = true;
        GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().nitroAudioSource.mute = true;
    }

    public void UnMuteCarSounds()
    {
        GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().engineAudioSource.mute = false;
        GameObject.FindWithTag("Player").GetComponent<RGSK.Car_Controller>().nitroAudioSource.mute = false;
    }

    /// <summary>
    /// When a flag is not 1, the volume shown and applied is 0.5; the car's blend is left to
    /// AfterInstantePlayer.
    /// </summary>
    void SoundVolumeSetting()
    {
        if (PlayerPrefs.GetInt("StartMusicVolume") == 1)
        {
            musics.value = PlayerPrefs.GetFloat("MusicVolume");
            Pause.volume = musics.value;
            GPSource.volume = musics.value;
            MusicSliderImage.fillAmount = PlayerPrefs.GetFloat("MusicVolume");
        }
        else
        {
            musics.value = 0.5f;
            Pause.volume = 0.5f;
            GPSource.volume = 0.5f;
            MusicSliderImage.fillAmount = 0.5f;
        }
        if (PlayerPrefs.GetInt("StartSoundVolume") == 1)
        {

            sounds.value = PlayerPrefs.GetFloat("SoundVolume");
            Btn.volume = sounds.value;
            LevelCompFailed.volume = sounds.value;
            RGSK.SoundManager.instance.audioSource.volume = sounds.value;
            SoundSliderImage.fillAmount = PlayerPrefs.GetFloat("SoundVolume");
        }
        else
        {
            sounds.value = 0.5f;
            Btn.volume = 0.5f;
            LevelCompFailed.volume = 0.5f;
            RGSK.SoundManager.instance.audioSource.volume = 0.5f;
            SoundSliderImage.fillAmount = 0.5f;
        }
    }
    void Update()
    {
       
    }
}
