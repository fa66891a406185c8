/*
 * Controls the main menu: it switches between its child panels, applies and saves music and sound
 * volumes from two sliders, records the chosen mobile control type and opens store links through
 * ConsoliAds. The sliders write the "StartMusicVolume"/"MusicVolume" and
 * "StartSoundVolume"/"SoundVolume" prefs that the other screens read back, with a flag of 1
 * marking a saved value. The Exit and Home buttons start and stop the RandomIconsHandling icon
 * rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    public GameObject panelContainer;
    public GameObject[] panels;
    public Sprite[] control;
    public Sprite[] p_control;
    public RandomIconsHandling random_icons;

    public Slider musics;
    public Slider sounds;
    public AudioSource ad;
    public AudioClip ac;
    public Image SoundSliderImage;
    public Image MusicSliderImage;
    public GameObject btn_removeAds;
    void Start()
    {
        if (PluginsInitialization.isRemoveAds)
        {
            btn_removeAds.SetActive(false);
        }
        // This first call uses the array assigned in the inspector; the lines after it replace
        // panels with the container's children, which every later call uses.
        activatingPanels(0);

        panels = new GameObject[panelContainer.transform.childCount];
        for (int i = 0; i < panelContainer.transform.childCount; i++)
        {
            panels[i] = panelContainer.transform.GetChild(i).gameObject;
        }

        // A flag of 0 means no volume was ever saved, so defaults of 0.5 are shown;
        // SoundVolumeSetting then loads the saved values where the flag is 1.
        if (PlayerPrefs.GetInt("StartMusicVolume") == 0)
        {
            Camera.main.GetComponent<AudioSource>().volume = 0.5f;
            musics.value = 0.5f;
        }
        if(PlayerPrefs.GetInt("StartSoundVolume") == 0)
        {
            ad.volume = 0.5f;
            sounds.value = 0.5f;
            SoundSliderImage.fillAmount = 0.5f;
        }
        SoundVolumeSetting();
    }

    private void OnEnable()
    {
    
    }

    private void OnDisable()
    {
    
    }

    /// <summary>
    /// Checked each frame, so the remove-ads button disappears as soon as the flag turns on while
    /// the menu is open.
    /// </summary>
    private void Update()
    {
        if (PluginsInitialization.isRemoveAds)
        {
            btn_removeAds.SetActive(false);
        }
    }
    public void onMusicVolumeChange()
    {
        // Setting the flag makes this screen and the others use the saved volume instead of the
        // 0.5 default.
        PlayerPrefs.SetInt("StartMusicVolume", 1);
        Camera.main.GetComponent<AudioSource>().volume = musics.value;
        MusicSliderImage.fillAmount = musics.value;
        PlayerPrefs.SetFloat("MusicVolume",musics.value);
    }
    public void onSoundVolumeChange()
    {
        PlayerPrefs.SetInt("StartSoundVolume", 1);
         ad.volume = sounds.value;
        SoundSliderImage.fillAmount = sounds.value;
        PlayerPrefs.SetFloat("SoundVolume", sounds.value);
    }
    void SoundVolumeSetting()
    {
        if (PlayerPrefs.GetInt("StartMusicVolume") == 1)
        {
            Camera.main.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
            musics.value = PlayerPrefs.GetFloat("MusicVolume");
            MusicSliderImage.fillAmount = PlayerPrefs.GetFloat("MusicVolume");
        }
        if (PlayerPrefs.GetInt("StartSoundVolume") == 1)
        {
            ad.volume = PlayerPrefs.GetFloat("SoundVolume");
            sounds.value = PlayerPrefs.GetFloat("SoundVolume");
            SoundSliderImage.fillAmount = PlayerPrefs.GetFloat("SoundVolume");
        }
    }

    public void activatingPanels(int val)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == val)
            {
                panels[i].SetActive(true);
            }
            else
            {
                panels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Dispatches on the button's name string; unknown names only play the click.
    /// </summary>
    public void btnEvents(string name)
    {
        ad.PlayOneShot(ac);
        if (name == "Play")
        {
            // Moves to the next scene in build order.
            Application.LoadLevel(Application.loadedLevel + 1);
            
        }
        
        else if (name == "Settings")
        {
            activatingPanels(1);
        }
        else if (name == "Exit")
        {
            // Starts the icon rotation together with panel 2; Home stops the rotation and returns
            // to panel 0.
            PlayerPrefs.SetInt("FirstCycle", 1);
            random_icons.StartUpdateIcon();
            activatingPanels(2);
        }

        else if (name == "Steering")
        {
            // Stores the control choice as a string under "MobileControlType"; the Buttons choice
            // is stored as "Touch".
            PlayerPrefs.SetString("MobileControlType", "SteeringWheel");
        }
        else if (name == "Buttons")
        {
            PlayerPrefs.SetString("MobileControlType", "Touch");
        }
        else if (name == "Tilt")
        {
            PlayerPrefs.SetString("MobileControlType", "Tilt");
        }
        
        else if (name == "RateUs")
        {
            Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        }
        else if (name == "Home")
        {
            random_icons.StopUpdateIcon();
            activatingPanels(0);
        }
        else if (name == "AppExit")
        {
            Application.Quit();
        }
        else if (name == "MoreApps")
        {
            Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
        }
        
       
    }

}
