/*
 * Runs the menu and level flow, keeping sound, level progress, stars and total score in
 * PlayerPrefs, switching popups and loading scenes. Awake zeroes the level score and calls
 * PlayerLoadPrefs, which seeds missing keys, unlocks levels, applies the sound flag, loads the
 * score and calls LoadL. Update runs the timer, slider sync and debug keys only while timeScale is
 * nonzero, so the pause and shop popups stop them too. Win or WinWithStars records stars, may open
 * the next level and adds the level score to "scores" through Save.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class tgGame : MonoBehaviour {

	[Header ("For Debug")]
	public bool isDebugMode;

	[Header ("Scenes Name")]
	public string strSceneMainMenu;
	public string strSceneGame;

	[Tooltip ("Количество очков в текущей сцене")]
	public int scoresOnCurrentLevel=0;
	public int money;
	public Text moneytext;

	public tgBar healthBar;

	[Tooltip ("Текущее время в сцене")]
	public float ftimer;

	[Header ("Popups Menu")]
	public GameObject popupMainMenu;
	public GameObject popupLevels;
	public GameObject popupOptions;
	public GameObject popupSteerControl;



	[Header ("Popups Game")]
	public GameObject popupPause;
	public GameObject popupWin;
	public GameObject popupLose;
	public GameObject popupShop;
	[Header ("Sound Button Image")]
	public Image imgSoundBtn;
	public Sprite spSoundOn;
	public Sprite spSoundOff;
	public Slider sliderSound;

	[Header ("Level Buttons")]
	public tgLevelBtn[] levelBtns;

	[Header ("Stars")]
	public GameObject[] starsOn, starsOff;


	[Header ("Game Params")]
	[Tooltip ("Количество уровней")]
	public int levelMax=6;
	/// <summary>
	/// Set only when the loaded scene is the main menu; it gates LoadL, MainMenuUpd and GameUpd.
	/// </summary>
	bool isMainMenu;
	public bool win;
	int qwe;

	public void PlayerLoadPrefs ()
	{
		if (Application.loadedLevelName == strSceneMainMenu) {
			isMainMenu = true;
			// levelMax is written only from the main menu, so the game scene reads what the menu
			// stored.
			PlayerPrefs.SetInt ("levelMax", levelMax);
		}
	
		if (PlayerPrefs.HasKey ("sound") == false) {
			PlayerPrefs.SetInt ("sound", 1);	
		}

		if (PlayerPrefs.HasKey ("scores") == false) {
			PlayerPrefs.SetInt ("scores", 0);	
		}
		if (PlayerPrefs.HasKey ("levelCurrent") == false) {
			PlayerPrefs.SetInt ("levelCurrent", 0);	
		}

		if (PlayerPrefs.HasKey ("levelOpened") == false) {
			PlayerPrefs.SetInt ("levelOpened", 1);	
		}

		if (PlayerPrefs.HasKey ("levelStars1") == false) {
			PlayerPrefs.SetInt ("levelStars1", 0);	
		}

		// A star count of -1 marks a level not yet reached; only missing keys are seeded, so saved
		// progress stays.
		for (int i=1; i<=PlayerPrefs.GetInt("levelMax"); i++) {
			if (PlayerPrefs.HasKey ("levelStars"+i) == false) {
				PlayerPrefs.SetInt ("levelStars"+i, -1);	
			}
		}

		if (PlayerPrefs.GetInt("sound") == 1) {
			AudioListener.volume=1;
			if (Application.loadedLevelName == strSceneMainMenu) {
				btnSoundSet(PlayerPrefs.GetInt("sound"));
			}
		}else{
			AudioListener.volume=0;
			if (Application.loadedLevelName == strSceneMainMenu) {
				btnSoundSet(PlayerPrefs.GetInt("sound"));
			}
		}

		// Opens level i+1 (from -1 to 0) once level i has at least one star. Level 1 already holds
		// 0 from the seeding above.
		for (int i=0; i<levelMax; i++) {
			Debug.Log(PlayerPrefs.GetInt("levelStars"+(i+1)));
			if (PlayerPrefs.GetInt("levelStars"+(i+1)) < 0) {
				if (PlayerPrefs.GetInt("levelStars"+(i)) > 0) {
					PlayerPrefs.SetInt ("levelStars"+(i+1), 0);	
				}
			}
		}

		money = PlayerPrefs.GetInt ("scores");
		moneytext.text = "Score: " + money;
		LoadL ();
	}

	/// <summary>
	/// Outside the main menu, clears win for the level about to be played.
	/// </summary>
	public void LoadL ()
	{
		if (isMainMenu == false) {
			win = false;

			int level = PlayerPrefs.GetInt ("levelCurrent");
			Debug.Log ("<color=yellow><b>Level " + level + " is Loaded</b></color>");
		}
	}

	public void LoadLevelButtons(){
		for (int i=0; i<levelMax; i++) {
			levelBtns [i].SetStars(PlayerPrefs.GetInt ("levelStars" + (i + 1)));
		}
	}

	public void OpenGameURL (string sURL)
	{
		Application.OpenURL (sURL);
	}


	public void soundPlay(string s)
	{
		GameObject.Find(s).GetComponent<AudioSource>().Play();
	}

	public void btnQuit ()
	{
		Application.Quit ();
	}

	public void btnStart ()
	{
		Debug.Log ("Start");
		// Time.timeScale persists across scene loads, so each scene-changing button resets it to 1
		// after a pause or win set it to 0.
		Time.timeScale = 1;
		// With one level, starts level 1 directly; otherwise the steering chooser opens first when
		// no control was saved, since GetString returns an empty string for a missing key.
		if (PlayerPrefs.GetInt ("levelMax") == 1) {
			PlayerPrefs.SetInt ("levelCurrent", 1);
			Application.LoadLevel (strSceneGame);
		} else {
			string controlType = PlayerPrefs.GetString ("SteerControl");
			if ( controlType == string.Empty ) {
				btnControlChoose (true);
			} else {
				btnLevelsOnOff (true);
			}
			LoadLevelButtons ();
		}
	}

	public void btnRestart ()
	{
		Time.timeScale = 1;
		Application.LoadLevel (strSceneGame);
	}

	public void btnNextLevel ()
	{
		Time.timeScale = 1;
		// At the last level the counter stays, so that level reloads: with levelMax 6 and
		// levelCurrent 6 it stays 6.
		if (PlayerPrefs.GetInt ("levelCurrent") < levelMax) {
			Debug.Log("Current Level = "+(PlayerPrefs.GetInt("levelCurrent")+1));
			PlayerPrefs.SetInt ("levelCurrent", PlayerPrefs.GetInt ("levelCurrent") + 1);
		}
		Application.LoadLevel (strSceneGame);
	}

	public void btnLevel (int n)
	{
		Debug.Log ("<color=yellow><b>Level " + n + " is Loaded</b></color>");
		Time.timeScale = 1;
		PlayerPrefs.SetInt ("levelCurrent", n);
		Application.LoadLevel (strSceneGame);
	}

	public void btnMainMenu ()
	{
		Time.timeScale = 1;
		Application.LoadLevel (strSceneMainMenu);
	}

	public void ButtonsSteer (){
		PlayerPrefs.SetString ("SteerControl", "Buttons");
	}

	public void WheelSteer (){
		PlayerPrefs.SetString ("SteerControl", "Wheel");
	}

	public void AccelSteer (){
		PlayerPrefs.SetString ("SteerControl", "Accel");
	}

	public void btnMainMenuOnOff (bool b)
	{
		if (b == true) {
			popupMainMenu.SetActive (true);
		} else {
			popupMainMenu.SetActive (false);
		}
	}

	public void btnOptionsOnOff (bool b)
	{
		if (b == true) {
			popupMainMenu.SetActive (false);
			popupOptions.SetActive (true);
		} else {
			popupMainMenu.SetActive (true);
			popupOptions.SetActive (false);
		}
	}
	public void btnControlChoose (bool b)
	{
		if (b == true) {
			popupMainMenu.SetActive (true);
			popupSteerControl.SetActive (true);
		} else {
			popupMainMenu.SetActive (true);
			popupSteerControl.SetActive (false);
		}
	}

	public void btnLevelsOnOff (bool b)
	{
		if (b == true) {
			popupMainMenu.SetActive (false);
			popupLevels.SetActive (true);
		} else {
			popupMainMenu.SetActive (true);
			popupLevels.SetActive (false);
		}
	}

	public void btnPauseOnOff (bool b)
	{
		if (b == true) {
			// Pausing also halts Update's timer, slider sync and debug keys.
			Time.timeScale = 0;
			popupPause.SetActive (true);
		} else {
			Time.timeScale = 1;
			popupPause.SetActive (false);
		}
	}

	public void btnShopOnOff (bool b)
	{
		if (b == true) {
			Time.timeScale = 0;
			popupShop.SetActive (true);
		} else {
			Time.timeScale = 1;
			popupShop.SetActive (false);
		}
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the freeze comes 2 game seconds after the win popup
	/// opens.
	/// </summary>
	IEnumerator DelayedPause(float time)
	{
		yield return new WaitForSeconds(time);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Clamps stars to 1..3 and adds 70 + 15 × levelCurrent to the level score; level 3 adds 115.
	/// </summary>
	public void WinWithStars (int stars){
		win = true;
		StartCoroutine (DelayedPause (2));
		if (stars < 1) {
			stars = 1;
		} else if (stars > 3) {
			stars = 3;
		}
		Debug.Log ("Stars" + stars);
		scoresOnCurrentLevel += 70 + 15 * PlayerPrefs.GetInt ("levelCurrent");
		popupWin.SetActive (true);

		// Shows all six stars, then hides the off-star in each earned slot and the on-star in the
		// rest: 2 stars leaves on, on, off.
		for (int i=0; i<3; i++) {
			starsOff [i].SetActive (true);
		}
		for (int i=0; i<3; i++) {
			starsOn [i].SetActive (true);
		}
		for (int i=0; i<stars; i++) {
			starsOff [i].SetActive (false);
		}
		for (int i=stars; i<3; i++) {
			starsOn [i].SetActive (false);
		}
		PlayerPrefs.SetInt ("levelStars"+PlayerPrefs.GetInt ("levelCurrent"), stars);
		// The next level opens only when the highest opened level was beaten and more levels
		// remain.
		if (PlayerPrefs.GetInt ("levelCurrent") == PlayerPrefs.GetInt ("levelOpened") && PlayerPrefs.GetInt ("levelOpened") < PlayerPrefs.GetInt ("levelMax")) {
			PlayerPrefs.SetInt ("levelOpened", PlayerPrefs.GetInt ("levelOpened") + 1);
		}
		Save ();
	}

	/// <summary>
	/// Grades by level score: 300 or more gives 3 stars, 200 to 299 gives 2 and less gives 1, so
	/// 250 gives 2.
	/// </summary>
	public void Win ()
	{
		Time.timeScale = 0;
		int stars=0;
		popupWin.SetActive (true);
		if (scoresOnCurrentLevel >= 300) {
			stars=3;
		}else if (scoresOnCurrentLevel >= 200) {
			stars=2;
		}else{
			stars=1;
		}

		for (int i=0; i<3; i++) {
			starsOff [i].SetActive (true);
		}
		for (int i=0; i<3; i++) {
			starsOn [i].SetActive (true);
		}
		for (int i=0; i<stars; i++) {
			starsOff [i].SetActive (false);
		}
		for (int i=stars; i<3; i++) {
			starsOn [i].SetActive (false);
		}
		PlayerPrefs.SetInt ("levelStars"+PlayerPrefs.GetInt ("levelCurrent"), stars);
		if (PlayerPrefs.GetInt ("levelCurrent") == PlayerPrefs.GetInt ("levelOpened") && PlayerPrefs.GetInt ("levelOpened") < PlayerPrefs.GetInt ("levelMax")) {
			PlayerPrefs.SetInt ("levelOpened", PlayerPrefs.GetInt ("levelOpened") + 1);
		}
		Save ();
	}

	public void Lose ()
	{
		Time.timeScale = 0;
		popupLose.SetActive (true);
	}

	public void Save ()
	{
		// Adds to the saved total rather than overwriting it, so each call adds
		// scoresOnCurrentLevel again; the money field and its text stay as they are.
		PlayerPrefs.SetInt ("scores", PlayerPrefs.GetInt ("scores") + scoresOnCurrentLevel);
	}

	/// <summary>
	/// Flips and persists the sound flag; the slider follows it. This toggle always shows an ad.
	/// </summary>
	public void btnSoundOnOff ()
	{
		if (PlayerPrefs.GetInt ("sound") == 0) {
			PlayerPrefs.SetInt ("sound", 1);
			imgSoundBtn.sprite = spSoundOn;
			AudioListener.volume=1;
		} else {
			PlayerPrefs.SetInt ("sound", 0);
			imgSoundBtn.sprite = spSoundOff;
			AudioListener.volume=0;
		}
		sliderSound.value = AudioListener.volume;
        FindObjectOfType<GBNHZshow>().ShowNow();
    }

    /// <summary>
    /// Any value other than 1 turns sound off, setting the flag, sprite and volume together.
    /// </summary>
    public void btnSoundSet (int x)
	{
		if (x == 1) {
			PlayerPrefs.SetInt ("sound", 1);
			imgSoundBtn.sprite = spSoundOn;
			AudioListener.volume=1;
		} else {
			PlayerPrefs.SetInt ("sound", 0);
			imgSoundBtn.sprite = spSoundOff;
			AudioListener.volume=0;
		}
	}

	/// <summary>
	/// The slider drives the volume, and the flag follows when the volume crosses zero. Raising it
	/// from 0 to 0.5 calls btnSoundSet(1), which sets the volume to 1 until the next call restores
	/// 0.5.
	/// </summary>
	public void MainMenuUpd ()
	{
		if (isMainMenu) {
			AudioListener.volume = sliderSound.value;

			if (AudioListener.volume == 0 && PlayerPrefs.GetInt ("sound") == 1) {
				btnSoundSet (0);
			}else if (AudioListener.volume > 0 && PlayerPrefs.GetInt ("sound") == 0) {
				btnSoundSet (1);
			}
		}
	}



	/// <summary>
	/// With isDebugMode on outside the main menu, keys 1 to 3 win with that many stars and 0 loses.
	/// </summary>
	void DebugUpd ()
	{
		if (isDebugMode) {
			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				WinWithStars(1);
			}else if (Input.GetKeyDown(KeyCode.Alpha2)) {
				WinWithStars(2);
			}else if (Input.GetKeyDown(KeyCode.Alpha3)) {
				WinWithStars(3);
			}else if (Input.GetKeyDown(KeyCode.Alpha0)) {
				Lose();
			}
		}
	}


	void Awake ()
	{
		scoresOnCurrentLevel = 0;
		PlayerLoadPrefs ();
		if (Application.loadedLevelName == strSceneMainMenu) {
			Debug.Log ("SNDVOL=" + AudioListener.volume);
			// The slider takes the volume the saved sound flag gave. Otherwise MainMenuUpd would
			// overwrite the volume with the slider's old value.
			sliderSound.value = AudioListener.volume;
			MainMenuUpd ();
		}
		// Clears any zero timeScale left by the previous scene.
		Time.timeScale = 1f;
	}
	
	void Start () {
  
    }
	
	void Update () {
		if (Time.timeScale != 0) {
			ftimer += Time.deltaTime;
			MainMenuUpd ();
			GameUpd ();
		}
	}

	public void GameUpd ()
	{
		if (isMainMenu == false) {
			DebugUpd ();
		}
	}

}
