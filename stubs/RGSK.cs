// Stand-in for RGSK, the racing kit the game is built on (outside code that no registry serves): only the
// members the game's scripts call. The race itself (driving, AI, physics) is not here: the start sets its results.
using UnityEngine;

namespace RGSK
{
    public static class PlayerData
    {
        // The player's cash, kept in PlayerPrefs "Currency", where VehicleSelection reads it too.
        public static int currency => PlayerPrefs.GetInt("Currency");
        public static void AddCurrency(int amount) => PlayerPrefs.SetInt("Currency", currency + amount);
        public static void DeductCurrency(int amount) => AddCurrency(-amount);
    }

    // The player's race results.
    public class Statistics : MonoBehaviour
    {
        public int rank, lap;
        public float totalTimeCounter;
        public string totalRaceTime;
    }

    public class Car_Controller : MonoBehaviour
    {
        public AudioSource engineAudioSource, nitroAudioSource;
    }

    public class RaceUI : MonoBehaviour
    {
        public static RaceUI instance;
        public bool paused;

        void Awake() { instance = this; }

        public void PauseResume() { paused = !paused; }
    }

    public class PlayerCamera : MonoBehaviour
    {
        public string[] views;
        public int current;

        public void SwitchCameras() { current = (current + 1) % views.Length; }
    }

    public class MobileControlManager : MonoBehaviour
    {
        public static MobileControlManager instance;
        public string controlType = "Touch";

        // Starts with the control type that the menu saved.
        void Awake()
        {
            instance = this;
            if (PlayerPrefs.GetString("MobileControlType") != "") controlType = PlayerPrefs.GetString("MobileControlType");
        }

        public void setSteeringInput(string type) { controlType = type; }
    }

    public class SoundManager : MonoBehaviour
    {
        public static SoundManager instance;
        public AudioSource audioSource;

        void Awake() { instance = this; }
    }
}
