using UnityEngine;

public class UHIAPSimplifier : MonoBehaviour {

	public string inAppItemName="RemoveAds";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the object hides as soon as that purchase registers.
		if (inAppItemName == "RemoveAds" && PluginsInitialization.isRemoveAds) {
			gameObject.SetActive(false);
		}
		
		
		if (inAppItemName == "UnlockAll" && PlayerPrefs.GetInt("UnlockAll")==1) {
			gameObject.SetActive(false);
		}

	}
}
