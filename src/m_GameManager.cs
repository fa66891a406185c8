/*
 * Handles in-race button events and the results screen for the player's car. Awake puts this
 * instance in a static field, and Start takes Statistics from the object tagged Player. levelEnd
 * picks the header and status sprites by index, shows trophies for the finishing rank and fills in
 * the result texts. The best trophy count, best position and best total time are stored in
 * PlayerPrefs under keys that join the name, ModeSelection.m_modeNumber and
 * LevelSelection.levelNumber.
 */
using UnityEngine;
using UnityEngine.UI;
using RGSK;

public class m_GameManager : MonoBehaviour {

	public static m_GameManager instance;
	public PlayerCamera player_camera;
	public Statistics statistics;
	[Header("UI")]
	public Sprite[] levelHeader;
	public Sprite[] levelEndStatus;
	public Image levelStatusHeader;
	public Image levelStatus;
	public GameObject[] trophies;
	public Text rank,lvlcompTimer,laps,cash;


	void Awake () {
		instance=this;
	}
	// Use this for initialization
	void Start () {
		

	   // FirstCycle is set to 1 every time a race scene starts.
	   PlayerPrefs.SetInt("FirstCycle",1);
		Debug.Log(" Currency = "+PlayerData.currency);
		statistics = GameObject.FindWithTag ("Player").GetComponent <Statistics> ();
	}

	/// <summary>
	/// The names must match exactly; any other name is ignored.
	/// </summary>
	public void btnEvent(string name){
		if (name == "Pause") {
			RaceUI.instance.PauseResume();
		}
		  else if (name == "PlayerCamera") {

			player_camera.SwitchCameras();
		}
		  else if (name == "SteeringWheel") {			
			MobileControlManager.instance.setSteeringInput("SteeringWheel");					
		}
		  else if (name == "Touch") {	
			MobileControlManager.instance.setSteeringInput("Touch");					
		}

		  else if (name == "Tilt") {		
			MobileControlManager.instance.setSteeringInput("Tilt");					
		}
	}

	public void levelEnd(int HeaderStatus,int levelStatusNo){
		levelStatusHeader.sprite = levelHeader [HeaderStatus];
		levelStatus.sprite = levelEndStatus [levelStatusNo];
		activatingTrophies();
		setLevelEndText ();
	}


	
	
	
	/// <summary>
	/// Statistics from Start must be assigned before this runs.
	/// </summary>
	public void activatingTrophies(){
		
		// Rank 1 earns 3 trophies, rank 2 earns 2, rank 3 earns 1, and anything else earns 0.
		// Mathf.Max keeps the best count: a stored 2 with rank 3 gives max(1,2), so 2 stays.
		if (statistics.rank == 1) {
			trophies[0].SetActive(true);
			trophies[1].SetActive(true);
			trophies[2].SetActive(true);
			Debug.Log("rrrrrrrrrrrrrrrrrrrr");
			PlayerPrefs.SetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber,Mathf.Max(3,PlayerPrefs.GetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber)));
			
		}
		else if (statistics.rank == 2) {
			Debug.Log("ssssssssssssssssssssss");
			trophies[0].SetActive(false);
			trophies[1].SetActive(true);
			trophies[2].SetActive(true);
			PlayerPrefs.SetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber,Mathf.Max(2,PlayerPrefs.GetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber)));
		}
		else if (statistics.rank == 3) {
			Debug.Log("ttttttttttttttttttttttttt");
			trophies[0].SetActive(false);
			trophies[1].SetActive(false);
			trophies[2].SetActive(true);
			PlayerPrefs.SetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber,Mathf.Max(1,PlayerPrefs.GetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber)));
		}
		else{
			Debug.Log("uuuuuuuuuuuuuuuuuuuuuuuuuuu");
			trophies[0].SetActive(false);
			trophies[1].SetActive(false);
			trophies[2].SetActive(false);
			PlayerPrefs.SetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber,Mathf.Max(0,PlayerPrefs.GetInt("Trophies"+ModeSelection.m_modeNumber+LevelSelection.levelNumber)));
		}
		// A stored 0 means no record yet. Otherwise only a lower rank replaces it; for example,
		// stored 3 and rank 2 writes 2.
		if(PlayerPrefs.GetInt("Position"+ModeSelection.m_modeNumber+LevelSelection.levelNumber)==0 || statistics.rank<PlayerPrefs.GetInt("Position"+ModeSelection.m_modeNumber+LevelSelection.levelNumber))
		{
			PlayerPrefs.SetInt("Position"+ModeSelection.m_modeNumber+LevelSelection.levelNumber,statistics.rank);
		}
		// A stored time of 0 means no record, and otherwise only a shorter total time replaces it.
		if(PlayerPrefs.GetFloat("m_TotalTime"+ModeSelection.m_modeNumber+LevelSelection.levelNumber)==0 || statistics.totalTimeCounter<PlayerPrefs.GetFloat("m_TotalTime"+ModeSelection.m_modeNumber+LevelSelection.levelNumber))
		{
			PlayerPrefs.SetFloat("m_TotalTime"+ModeSelection.m_modeNumber+LevelSelection.levelNumber,statistics.totalTimeCounter);
		}

	}
	
	public void setLevelEndText(){
		
		
		rank.text = statistics.rank.ToString ();
		lvlcompTimer.text = statistics.totalRaceTime;
		laps.text = statistics.lap.ToString ();
		cash.text = RGSK.PlayerData.currency.ToString();
	}
	
	public void btnContinue(){
		// Levels below 4 advance through the Loading scene. For example, level 3 becomes 4 and
		// then loads Loading, while level 4 loads build index 1.
		if (LevelSelection.levelNumber < 4) {
						LevelSelection.levelNumber++;
						Application.LoadLevel ("Loading");
				} else {
						Application.LoadLevel (1);
				}
	}
	
}
