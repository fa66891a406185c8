/*
 * Runs the mode picker: Circuit is always open, and the other four modes open once enough rewarded
 * videos have completed for each, counted in prefs (CPRV 3, KRV 5, SRV 8, TRV 12). Choosing an
 * open mode stores its race type, sets the static m_modeNumber and loads the track selection
 * scene. Choosing a locked mode shows rewarded placement 2 and records in reward_mode which mode
 * asked. When the video completes, giveReward adds one to that mode's counter and refreshes its
 * text, and PluginsInitialization.isRewarded keeps a completion from counting twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelection : MonoBehaviour {

    public GameObject content;
    public GameObject[] panels;
    public Text txtcircut;
    public Text txtknockout;
    public Text txttimeTrail;
    public Text  txtspeedTrap ;
    public Text txtcheckPoints;
    /// <summary>
    /// Static, from 0 to 4 (Circuit, Checkpoints, LapKnockout, SpeedTrap, TimeTrial); other screens
    /// use it as a pref key prefix and as the index into LevelSelection.M_Modes.
    /// </summary>
    public static int m_modeNumber;
    /// <summary>
    /// The mode the pending rewarded video is for; giveReward resets it to none.
    /// </summary>
    RewardMode reward_mode;
    public AudioSource ad;
    public AudioClip btnclick;
    void Start ()
    {
        content.transform.position = new Vector3(content.transform.position.x, 0, content.transform.position.z);
        activatingPanels(0);
        UpdateText();
        SoundVolumeSetting();
        if (PluginsInitialization.isPluginInitialized)
        {
            // Preloads placement 2, the one shown for locked modes.
            ConsoliAds.Instance.LoadRewarded(2);
        }
    }
    /// <summary>
    /// Uses saved volumes when the flag is 1 and 0.5 otherwise, the same rule as the other screens.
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
    private void OnEnable()
    {
        // Subscribed only while enabled, so completions that arrive while this component is
        // inactive are not counted here.
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardComplete;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardComplete;
    }

    void RewardComplete()
    {
        giveReward(reward_mode);
    }
    public void temp()
    {
    }
    public void activatingPanels(int val)
    {
        for(int i=0;i<panels.Length;i++)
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

    /// <summary>
    /// Each locked branch acts only when the ad plugin is initialized; otherwise the tap just plays
    /// the click.
    /// </summary>
    public void btnEvent(string name)
    {

        ad.PlayOneShot(btnclick);
        if (name == "Circuit")
        {
            PlayerPrefs.SetString("RaceType", "Circuit");
            m_modeNumber = 0;
            loadLevel();
        }
        else if (name == "Checkpoints")
        {
            // Counters read 0 when unset, so each locked mode starts at its full video count.
            if(PlayerPrefs.GetInt("CPRV") >= 3)
            {
                PlayerPrefs.SetString("RaceType", "Checkpoints");
                m_modeNumber = 1;
                loadLevel();
            }
            else
            {
                if (PluginsInitialization.isPluginInitialized)
                {
                    ConsoliAds.Instance.ShowRewardedVideo(2);
                    reward_mode = RewardMode.Checkpoints;
                    // Cleared so giveReward accepts the next completion event.
                    PluginsInitialization.isRewarded = false;
                }
            }
        }
        else if (name == "LapKnockout")
        {
            if (PlayerPrefs.GetInt("KRV") >= 5)
            {
                PlayerPrefs.SetString("RaceType", "LapKnockout");
                m_modeNumber = 2;
                loadLevel();
            }
            else
            {

                if (PluginsInitialization.isPluginInitialized)
                {
                    ConsoliAds.Instance.ShowRewardedVideo(2);
                    PluginsInitialization.isRewarded = false;
                    reward_mode = RewardMode.LapKnockout;
                }
            }
        }
        else if (name == "SpeedTrap")
        {
            if (PlayerPrefs.GetInt("SRV") >= 8)
            {
                PlayerPrefs.SetString("RaceType", "SpeedTrap");
                m_modeNumber = 3;
                loadLevel();
            }
            else
            {

                if (PluginsInitialization.isPluginInitialized)
                {
                    ConsoliAds.Instance.ShowRewardedVideo(2);
                    PluginsInitialization.isRewarded = false;
                    reward_mode = RewardMode.SpeedTrap;
                }
            }
        }
        else if (name == "TimeTrial")
        {

            if (PlayerPrefs.GetInt("TRV")>=12)
            {
                PlayerPrefs.SetString("RaceType", "TimeTrial");
                m_modeNumber = 4;
                loadLevel();
            }
            else
            {

                if (PluginsInitialization.isPluginInitialized)
                {
                    ConsoliAds.Instance.ShowRewardedVideo(2);
                    PluginsInitialization.isRewarded = false;
                    reward_mode = RewardMode.TimeTrial;
                }
            }
        }
    }
    void updateKText()
    {
        if (PlayerPrefs.GetInt("KRV") >= 5)
        {
            txtknockout.text = "UNLOCKED";
        }
        else
        {
            // Here the count is below 5, so the difference is negative and its sign is flipped:
            // KRV 2 gives 2 - 5 = -3, shown as "Watch 3 Videos".
            int temp = PlayerPrefs.GetInt("KRV")-5;
            if (temp < 0)
                temp = -1 * temp;
            txtknockout.text = "Watch " + temp + " Videos To Unlock this mode.";
        }
    }

    void updateTimeTrailText()
    {
        if (PlayerPrefs.GetInt("TRV") >= 12)
        {
            txttimeTrail.text = "UNLOCKED";
        }
        else
        {
            int temp = PlayerPrefs.GetInt("TRV") - 12;
            if (temp < 0)
                temp = -1 * temp;

            txttimeTrail.text = "Watch " + temp + " Videos To Unlock this mode.";
        }
    }

    void updateCPText()
    {
        if (PlayerPrefs.GetInt("CPRV") >= 3)
        {
            txtcheckPoints.text = "UNLOCKED";
        }
        else
        {
            int temp = PlayerPrefs.GetInt("CPRV") - 3;
            if (temp < 0)
                temp = -1 * temp;
            txtcheckPoints.text = "Watch " + temp + " Videos To Unlock this mode.";
        }
    }

    void updateSpeedText()
    {
        if (PlayerPrefs.GetInt("SRV") >= 8)
        {
            txtspeedTrap.text = "UNLOCKED";
        }
        else
        {
            int temp = PlayerPrefs.GetInt("SRV") - 8;
            if (temp < 0)
                temp = -1 * temp;
            txtspeedTrap.text = "Watch " + temp + " Videos To Unlock this mode.";
        }
    }

    /// <summary>
    /// Refreshes all four lock texts; Circuit has none.
    /// </summary>
    void UpdateText()
    {
        updateKText();
        updateTimeTrailText();
        updateCPText();
        updateSpeedText();

    }

    void loadLevel()
    {
        // Loaded by name, whereas Back steps back one build index.
        Application.LoadLevel("TrackSelection");
    }

    public void Back()
    {
        Application.LoadLevel(Application.loadedLevel-1);
    }
    /// <summary>
    /// Adds one video to the counter of the mode in val and refreshes only that mode's text; Circut
    /// and none add nothing.
    /// </summary>
    void giveReward(RewardMode val)
    {
        if (!PluginsInitialization.isRewarded)
        {
            if (val == RewardMode.Circut)
            {

            }
            else if (val == RewardMode.Checkpoints)
            {
                // Once this reaches 3, the text shows UNLOCKED and btnEvent opens the mode.
                PlayerPrefs.SetInt("CPRV", PlayerPrefs.GetInt("CPRV") + 1);
                updateCPText();
            }
            else if (val == RewardMode.LapKnockout)
            {
                PlayerPrefs.SetInt("KRV", PlayerPrefs.GetInt("KRV") + 1);
                updateKText();
            }
            else if (val == RewardMode.SpeedTrap)
            {
                PlayerPrefs.SetInt("SRV", PlayerPrefs.GetInt("SRV") + 1) ;
                updateSpeedText();
            }
            else if (val == RewardMode.TimeTrial)
            {
                PlayerPrefs.SetInt("TRV", PlayerPrefs.GetInt("TRV") + 1) ;
                updateTimeTrailText();
            }
            // Reset together with the flag, so a second completion event for the same video
            // changes nothing.
            reward_mode = RewardMode.none;
            PluginsInitialization.isRewarded = true;
        }
    }
}
