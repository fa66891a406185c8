/*
 * Drives the level picker for the mode chosen in ModeSelection. On Start it restores volumes,
 * shows the selected track and skybox, draws five level slots as unlocked, unlockable or locked
 * from the stored unlocked count, and fills best positions and times from prefs. Tapping a slot
 * either starts an unlocked level, passing its laps and opponents through prefs, or plays a
 * rewarded video for the next one; RewardComplete then raises the stored count and redraws. The
 * static levelNumber and PluginsInitialization.isRewarded are shared with other screens, and
 * LevelDefine and m_modes hold per-level race settings.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class LevelDefine
{
    /// <summary>
    /// Lap count copied to the "Laps" pref when btnEvents starts this level.
    /// </summary>
    public int laps;
    public int opponents;
}
[System.Serializable]
public class m_modes
{
    /// <summary>
    /// Per-level settings for one mode, indexed by the level number that btnEvents receives.
    /// </summary>
    public LevelDefine[] lvl_define;
}
public class LevelSelection : MonoBehaviour {

    [Header("Material")]
    public  Material[] skybox;
    
    [Header("Tracks")]
    public  GameObject[] tracks;
    public  int trackNumber;

    [Header("Level Setup")]
    public  GameObject content;
    /// <summary>
    /// Static so LevelSelectionTrophy can read it; Start sets it from the stored unlocked count,
    /// and btnEvents sets it to the chosen level when a race starts.
    /// </summary>
    public static int levelNumber;
    /// <summary>
    /// Indexed first by ModeSelection.m_modeNumber and then by level, so it needs an entry for
    /// every mode number the mode screen can set.
    /// </summary>
    public m_modes[] M_Modes;
    
    [Header("Panel")]
    public GameObject[] panels;
    
    [Header("Variables")]
    public Text[] positionText;
    public Text[] totalTime;

    public GameObject[] trophies;

    [Header("Sound")]
    public AudioSource ad;
    public AudioClip btnclick;

    /// <summary>
    /// A stored flag of 1 means the player has saved a volume from a slider, so that value is used;
    /// otherwise both sources fall back to 0.5.
    /// </summary>
    void SoundVolumeSetting()
    {
        if (PlayerPrefs.GetInt("StartMusicVolume") == 1)
        {
            Camera.main.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
        }
        else
        {
            Camera.main.GetComponent<AudioSource>().volume = 0.5f;
        }
        if (PlayerPrefs.GetInt("StartSoundVolume") == 1)
            ad.volume = PlayerPrefs.GetFloat("SoundVolume");
        else
            ad.volume = 0.5f;
    }
    private void Start()
    {
        SoundVolumeSetting();
        // The key is the mode number followed by "Levels", e.g. "2Levels" for mode 2, and holds
        // the highest unlocked level index; it reads 0 when unset, so level 0 is always open.
        levelNumber = PlayerPrefs.GetInt(ModeSelection.m_modeNumber + "Levels");
        activatingTrack();
        activatingLevels(levelNumber);
        activatingPanel(0);
        for(int i =0;i<positionText.Length;i++)
        {
            // The best position for each level is keyed as "Position" plus the mode plus the
            // index, e.g. "Position13" for mode 1, level 3.
            positionText[i].text = PlayerPrefs.GetInt("Position" + ModeSelection.m_modeNumber + i).ToString();
        }
        setTimer();

        if (PluginsInitialization.isPluginInitialized)
        {
            // Preloads rewarded placement 3, the one btnEvents shows to unlock the next level.
            ConsoliAds.Instance.LoadRewarded(3);
        }
    }


    /// <summary>
    /// Stored totals are in seconds; e.g. 135.7 gives minutes 2 and seconds floor(135.7 - 120) =
    /// 15, shown as "2:15".
    /// </summary>
    void setTimer()
    {
        for (int i = 0; i < totalTime.Length; i++)
        {
            float minutes = Mathf.FloorToInt(PlayerPrefs.GetFloat("m_TotalTime" + ModeSelection.m_modeNumber + i) / 60);
            float seconds = Mathf.FloorToInt(PlayerPrefs.GetFloat("m_TotalTime" + ModeSelection.m_modeNumber + i) - minutes * 60);
            string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
            totalTime[i].text = niceTime;
        }
    }

    private void OnEnable()
    {
        // RewardComplete only grants an unlock while PluginsInitialization.isRewarded is false,
        // which btnEvents sets right after showing the video.
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardComplete;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardComplete;
    }

    void RewardComplete()
    {
        // The shared flag is set back to true after the first completion, so a repeated event does
        // nothing.
        if (!PluginsInitialization.isRewarded)
        {
            // Level indices stop at 4, so no unlock is granted once level 4 is open.
            if (levelNumber >= PlayerPrefs.GetInt(ModeSelection.m_modeNumber + "Levels") && levelNumber < 4)
            {
                // Bumps the stored count by one, then redraws the slots, timers and positions from
                // the new value.
                PlayerPrefs.SetInt(ModeSelection.m_modeNumber + "Levels", PlayerPrefs.GetInt(ModeSelection.m_modeNumber + "Levels") + 1);
                levelNumber = PlayerPrefs.GetInt(ModeSelection.m_modeNumber + "Levels");
                activatingLevels(levelNumber);
                activatingPanel(0);
                setTimer();
                for (int i = 0; i < positionText.Length; i++)
                {
                    positionText[i].text = PlayerPrefs.GetInt("Position" + ModeSelection.m_modeNumber + i).ToString();
                }
            }

            PluginsInitialization.isRewarded = true;
        }
    }

    /// <summary>
    /// Shows only the track whose index equals TrackSelection.trackNo and applies the skybox at the
    /// same index, so skybox needs an entry at that index.
    /// </summary>
    void activatingTrack()
    {
        for(int i =0;i<tracks.Length;i++)
        {
            
            if(i == TrackSelection.trackNo)
            {
                tracks[i].SetActive(true);
                RenderSettings.skybox = skybox[i];
            }
            else
            {
                tracks[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each of the five slots has three icons under its first child: 0 for unlocked, 1 for locked,
    /// 2 for unlockable by video. With val 1, slots 0 and 1 show icon 0, slot 2 shows icon 2, and
    /// slots 3 and 4 show icon 1.
    /// </summary>
    void activatingLevels(int val)
    {
        for(int i=0;i<5;i++)
        {
            if(i<=val)
            {
                content.transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                content.transform.GetChild(i).GetChild(0).GetChild(1).gameObject.SetActive(false);
                content.transform.GetChild(i).GetChild(0).GetChild(2).gameObject.SetActive(false);
            }
            else if(val < 4 && i == val+1)
            {

                content.transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                content.transform.GetChild(i).GetChild(0).GetChild(1).gameObject.SetActive(false);
                content.transform.GetChild(i).GetChild(0).GetChild(2).gameObject.SetActive(true);

            }
            else if(i>val)
            {
                content.transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                content.transform.GetChild(i).GetChild(0).GetChild(1).gameObject.SetActive(true);
                content.transform.GetChild(i).GetChild(0).GetChild(2).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// A val equal to the unlocked count plus one (and at most 4) shows the video, a val up to the
    /// count starts the race, and anything higher opens panel 2. With count 1: val 2 shows the
    /// video, 0 or 1 starts a race, and 3 or 4 opens panel 2.
    /// </summary>
    public void btnEvents(int val)
    {
        ad.PlayOneShot(btnclick);
        if (val <= 4 && val == PlayerPrefs.GetInt(ModeSelection.m_modeNumber.ToString() + "Levels")+1)
        {
            if (PluginsInitialization.isPluginInitialized)
            {
                ConsoliAds.Instance.ShowRewardedVideo(3);
                // Cleared after the show call so RewardComplete accepts the next completion event.
                PluginsInitialization.isRewarded = false;
            }
        }
        else if (val <= PlayerPrefs.GetInt(ModeSelection.m_modeNumber.ToString()+"Levels"))
        {
            levelNumber = val;
            // Laps and opponents reach the race scene through prefs, taken from this mode's entry
            // for the chosen level.
            PlayerPrefs.SetInt("Laps", M_Modes[ModeSelection.m_modeNumber].lvl_define[val].laps);
            PlayerPrefs.SetInt("Opponents", M_Modes[ModeSelection.m_modeNumber].lvl_define[val].opponents);
            // Loads the scene after this one in build order.
            Application.LoadLevel(Application.loadedLevel+1);
        }
        else
        {
            activatingPanel(2);
        }
    }

    /// <summary>
    /// Shows panel val and hides all the others; a val outside the array hides every panel.
    /// </summary>
    public void activatingPanel(int val)
    {
        for(int i =0;i<panels.Length;i++)
        {
            if(i==val)
            {
                panels[i].SetActive(true);

            }
            else
            {
                panels[i].SetActive(false);
            }
        }
    }

    public void Back()
    {
        Application.LoadLevel(Application.loadedLevel-1);
    }

}
