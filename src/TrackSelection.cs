/*
 * Stores the chosen track in a static field that other scenes can read, plays a click and loads
 * the level-selection scene. It then applies saved music and effect volumes, using 0.5 when a
 * saved volume is not flagged as set.
 */
using UnityEngine;

public class TrackSelection : MonoBehaviour {
	public static int trackNo;

public	AudioSource ad;
	public AudioClip btnclick;
	// Use this for initialization
	void Start () {
	
	}
	
	public void selectTrack(int val){	

		ad.PlayOneShot(btnclick);
		
		trackNo = val;
		nextLevel();
		SoundVolumeSetting ();
	}

	void SoundVolumeSetting(){
		if (PlayerPrefs.GetInt ("StartMusicVolume") == 1) {	
			Camera.main.GetComponent<AudioSource>().volume=PlayerPrefs.GetFloat("MusicVolume");		
		}	
		else{		
			Camera.main.GetComponent<AudioSource>().volume=0.5f;	
		}

		if (PlayerPrefs.GetInt ("StartSoundVolume") == 1) {	
			ad.volume=PlayerPrefs.GetFloat("SoundVolume");		
		}		
		else{		
			ad.volume=0.5f;	
		}			
				
	}

	public void nextLevel(){

		Application.LoadLevel ("LevelSelection");
	}
	
	public void Back(){
		
		Application.LoadLevel (Application.loadedLevel-1);
	}
}
