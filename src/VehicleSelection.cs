/*
 * Runs a car-selection screen where one car model shows at a time and its spec bars ease toward
 * stored ratings every frame. A purchase is recorded in PlayerPrefs by setting "Car"+index to
 * "Buy". The index in dumyCar links display, buying and playing: activatingCars sets it, buyCar
 * charges vehiclePrice for it, and nextScene saves it as the player vehicle only if it is owned.
 * Start restores the selection from "LastSelected". A rewarded-video completion grants currency,
 * and it is handled only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each rating is divided by 10 to give a bar fill, so a rating of 10 shows a full bar.
/// </summary>
[System.Serializable]
public class carSpecs
{
	public float speed;
	public float acceleration;
	public float braking;
	public float suspension;
}
public class VehicleSelection : MonoBehaviour {

	public GameObject cylinder;
	public float speed;
	/// <summary>
	/// cars, vehiclePrice, car_specs, btnCars, n_carImage and p_carImage are indexed by the same
	/// car index, so each needs at least cars.Length entries.
	/// </summary>
	public GameObject[] cars;
	public int[] vehiclePrice;
	public static int current_vehicle;
	public int dumyCar;
	public carSpecs[] car_specs;
	public Text txtPrice,txtcash;
	public GameObject Play,Buy;
	/// <summary>
	/// There are four bars, in the order speed, acceleration, braking, suspension, as read in
	/// changeCarSpecs.
	/// </summary>
	public Image[] filler;
	public GameObject UIcontent;
	public GameObject[] panels;
	public AudioSource ad;
	public AudioClip btnclick;
	public Sprite[] n_carImage;
	public Sprite[] p_carImage;
	public Image[] btnCars;
	public GameObject btnUnlockAll;

	/// <summary>
	/// A flag equal to 1 means a saved volume exists; otherwise both sources fall back to 0.5.
	/// </summary>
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
	// Use this for initialization
	void Start () {
		Debug.Log ("111111111111111111111111111111111111111111");
		if (PlayerPrefs.GetInt("UnlockAll")==1) {
			btnUnlockAll.SetActive(false);
		}
		SoundVolumeSetting();
		txtcash.text=PlayerPrefs.GetInt ("Currency").ToString ();
		dumyCar = PlayerPrefs.GetInt ("LastSelected");
		// activatingCars also plays the click sound, so opening the screen plays it once.
		activatingCars (dumyCar);
		lockingUnlockingVehicles ();

		// The button of the last selected car gets its highlighted sprite, and every other button
		// gets its normal sprite.
		for (int i=0; i<cars.Length; i++) {
			if(i==PlayerPrefs.GetInt ("LastSelected")){
				btnCars[i].sprite=p_carImage[i];
			}
			else{
				
				btnCars[i].sprite=n_carImage[i];
			}

		}

		// The rewarded ad is preloaded only after plugin setup. EarnCash shows the ad with this
		// same index, 5.
		if (PluginsInitialization.isPluginInitialized) {
			ConsoliAds.Instance.LoadRewarded(5);
		}



	}

	/// <summary>
	/// Repeats Start's refresh of cash, car, locks and buttons without the volume setup or ad
	/// preload.
	/// </summary>
	public void m_OnPurchased(){
		
		btnUnlockAll.SetActive (false);
		txtcash.text = PlayerPrefs.GetInt ("Currency").ToString ();
		dumyCar = PlayerPrefs.GetInt ("LastSelected");
		activatingCars (dumyCar);
		lockingUnlockingVehicles ();
		for (int i=0; i<cars.Length; i++) {
			if(i==PlayerPrefs.GetInt ("LastSelected")){
				btnCars[i].sprite=p_carImage[i];
			}
			else{
				
				btnCars[i].sprite=n_carImage[i];
			}
			
		}
	}
	void OnEnable(){
		ConsoliAds.onRewardedVideoAdCompletedEvent += M_Reward;
	}
	
	
	void OnDisable(){
		ConsoliAds.onRewardedVideoAdCompletedEvent -= M_Reward;
	}
	
	/// <summary>
	/// Reruns all of Start, including the debug log, the volume setup and another rewarded-ad load.
	/// </summary>
	public void InappPurchase(){
		Start ();
	}
	
	/// <summary>
	/// EarnCash clears isRewarded before showing the ad, so each request pays 3000 at most once.
	/// </summary>
	private void M_Reward(){
		if(!PluginsInitialization.isRewarded){
				RGSK.PlayerData.AddCurrency(3000);
				txtcash.text=RGSK.PlayerData.currency.ToString();				
				PluginsInitialization.isRewarded=true;				
		}


	}
	// Update is called once per frame
	void Update () {		
		cylinder.transform.Rotate (Vector3.up * speed);
		// Lerp by deltaTime eases each bar toward its target. For example, a fill of 0 with a
		// target of 0.8 and a frame time of 0.02 reaches 0.016 after one frame.
		changeCarSpecs (dumyCar);
		
		// This is checked every frame, so an unlock-all purchase made elsewhere hides the button.
		if (PlayerPrefs.GetInt("UnlockAll")==1) {
			btnUnlockAll.SetActive(false);
		}
	}

	public void activatingCars(int val)
	{
		
		ad.PlayOneShot(btnclick);
		// If val is out of range, every car is hidden and dumyCar stays unchanged.
		for (int i=0; i<cars.Length; i++) {

			
			if(i==val){
				cars[i].SetActive (true);
				txtPrice.text=vehiclePrice[i].ToString ();
				dumyCar=val;
				lockingUnlockingVehicles ();
				activatingButtons(dumyCar);

			}
			
			
			else {
				
				cars[i].SetActive(false);
			}
		}

	}

	public void changeCarSpecs(int val)
	{
		filler [0].fillAmount = Mathf.Lerp (filler [0].fillAmount, car_specs [val].speed / 10, Time.deltaTime);
		filler[1].fillAmount=Mathf.Lerp(filler[1].fillAmount,car_specs[val].acceleration/10,Time.deltaTime);
		filler[2].fillAmount=Mathf.Lerp(filler[2].fillAmount,car_specs[val].braking/10,Time.deltaTime);
		filler[3].fillAmount=Mathf.Lerp(filler[3].fillAmount,car_specs[val].suspension/10,Time.deltaTime);
	}
	public void buyCar(){

		
		// A price equal to the balance is accepted and leaves a currency of 0. If funds are short,
		// panel 2 opens.
		if (vehiclePrice [dumyCar] <= RGSK.PlayerData.currency) {
			
			PlayerPrefs.SetString("Car"+dumyCar,"Buy");
			RGSK.PlayerData.DeductCurrency(vehiclePrice[dumyCar]);
			lockingUnlockingVehicles();
			activatingButtons(dumyCar);
		}
		else{
			
			activatingPanels (2);
		}
	}

	public void nextScene(){		
		
		// Loads the next build index only when the selected car is owned; otherwise nothing
		// happens.
		if (PlayerPrefs.GetString ("Car" + dumyCar) == "Buy") {
			PlayerPrefs.SetString("PlayerVehicle","Car"+dumyCar);
			Application.LoadLevel (Application.loadedLevel + 1);
		}
	}
	public void back(){
		
		Application.LoadLevel (Application.loadedLevel - 1);
	}

	/// <summary>
	/// The first child of each UIcontent child is the lock overlay for that car. For each car that
	/// is not owned, the inner loop highlights dumyCar and saves it as LastSelected, so that save
	/// happens only while at least one car is unowned.
	/// </summary>
	public void lockingUnlockingVehicles(){
		
		for (int i=0; i<cars.Length; i++) {
			if(PlayerPrefs.GetString("Car"+i)=="Buy"){
				
				UIcontent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
			}
			else{
				
				UIcontent.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);	
				
				for(int j=0;j<cars.Length;j++){
					
					if(j==dumyCar){
						
						btnCars[j].sprite=p_carImage[j];		
						PlayerPrefs.SetInt("LastSelected",j);
					}
					
					else
					{
						
						btnCars[j].sprite=n_carImage[j];
					}
					
					
				}
				
			}
			
			
		}
	}
	
	public void activatingButtons(int val){


		if (PlayerPrefs.GetString ("Car"+val) == "Buy") {
			
			Buy.SetActive(false);
			Play.SetActive(true);
			
		}
		else {
		
			Buy.SetActive(true);
			Play.SetActive(false);
		}
	}

	/// <summary>
	/// An out-of-range val hides every panel.
	/// </summary>
	public void activatingPanels(int val){
		for (int i=0; i<panels.Length; i++) {
			if(i==val){
				panels[i].SetActive(true);
			}
			else{
				panels[i].SetActive(false);
			}
		}
	}

	public void EarnCash(){
		if (PluginsInitialization.isPluginInitialized) {
			ConsoliAds.Instance.ShowRewardedVideo(5);
			PluginsInitialization.isRewarded=false;
		}
		
	}

}
