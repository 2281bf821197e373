/*
 * Drives the main menu by showing one panel at a time and tracking them on a stack, so Back or
 * Escape returns to the previous panel, and from the root it opens the exit prompt. Sound and
 * auto-aim settings, saved scores, the endless-mode lock and the count of unlocked story levels
 * are all kept in PlayerPrefs and read when the panels open. Picking a story level or endless mode
 * saves the choice in PlayerPrefs and starts loading scene 2 asynchronously with activation held
 * back. A coroutine then counts up the loading text before it lets the scene switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	[Header ("Menu Panel")]
	public GameObject menupanel;
	public string rateuslink;
	public string morelink;
	/// <summary>
	/// Panels in the order they were opened; menupanel is pushed in Start and stays at the bottom,
	/// and each push comes with hiding the previous panel and showing the new one.
	/// </summary>
	Stack<GameObject> _stack;

	[Header ("Setting Panel")]
	public GameObject settingpanel;
	public GameObject soundOnbutton;
	public GameObject sounOffbutton;
	public GameObject autoaimOnbutton;
	public GameObject autoaimOffbutton;
	AudioSource _audiosource;

	[Header ("Help Panel")]
	public GameObject helppanel;

	[Header ("Exit Panel")]
	public GameObject exitpanel;

	[Header ("Mode Panel")]
	public GameObject modepanel;
	public GameObject endlessopen;
	public GameObject endlessclose;
	public Button endlessbutton;
	public GameObject endlesslock;
	public Text storyscoretext;
	public Text endlessscoretext;


	[Header ("Story Panel")]
	public GameObject storypanel;
	public GameObject[] levelslock;

	[Header ("Loading Panel")]
	public GameObject loadingpanel;
	public Text loadingtext;
	/// <summary>
	/// Pending load of scene 2; it stays unactivated until the loading coroutine reaches its last
	/// step.
	/// </summary>
	AsyncOperation result;
	/// <summary>
	/// Percentage shown on the loading text; it counts timed steps only, not real load progress.
	/// </summary>
	int loadingcount;


	void Start () {
		// Fetched before checksetting, which sets this source's volume.
		_audiosource = GetComponent<AudioSource> ();
		checksetting ();
		_stack = new Stack<GameObject> ();
		_stack.Push (menupanel);
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run both scores show 0.
		storyscoretext.text = PlayerPrefs.GetInt ("StoryModeScore").ToString ();
		endlessscoretext.text = PlayerPrefs.GetInt ("EndlessModeScore").ToString ();
		AdsManager.instance.showBanner ();
	}

	void Update () {
		// Escape takes the same path as the on-screen back button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			backpressed ();
		}
	}

	public void playpressed(){
		// The endless-mode lock is re-read each time the mode panel opens, so a newly saved unlock
		// shows without reloading the menu.
		checkendlessmode ();
		menupanel.SetActive (false);
		modepanel.SetActive (true);
		_stack.Push (modepanel);
	}

	public void morepressed(){
		Application.OpenURL (morelink);
	}

	public void rateuspressed(){
		Application.OpenURL (rateuslink);
	}

	public void exitpressed(){
		menupanel.SetActive (false);
		exitpanel.SetActive (true);
		_stack.Push (exitpanel);
	}

	public void settingpressed(){
		checksetting ();
		menupanel.SetActive (false);
		settingpanel.SetActive (true);
		_stack.Push (settingpanel);
	}

	public void helppressed(){
		menupanel.SetActive (false);
		helppanel.SetActive (true);
		_stack.Push (helppanel);
	}

	/// <summary>
	/// With more than one panel open, this hides the top one, pops it and shows the one below, so
	/// menu, mode, story goes back to mode. At the root it opens the exit panel instead, and
	/// because that panel is pushed, a second Back returns to the menu.
	/// </summary>
	public void backpressed(){
		if (_stack.Count > 1) {
			_stack.Peek ().SetActive (false);
			_stack.Pop ();
			_stack.Peek ().SetActive (true);
		} else {
			exitpressed ();
		}
	}

	void checksetting(){
		// A missing Volume key is stored as 1, so sound starts on.
		if (!PlayerPrefs.HasKey ("Volume")) {
			PlayerPrefs.SetInt ("Volume", 1);
		}
		if (PlayerPrefs.GetInt ("Volume") == 1) {
			_audiosource.volume = 1f;
			soundOnbutton.SetActive (true);
			sounOffbutton.SetActive (false);
		} else {
			_audiosource.volume = 0f;
			soundOnbutton.SetActive (false);
			sounOffbutton.SetActive (true);
		}
		// AutoAim gets no default here; a missing key reads 0, so auto aim shows as off.
		if(PlayerPrefs.GetInt ("AutoAim") == 1){
			autoaimOnbutton.SetActive (true);
			autoaimOffbutton.SetActive (false);
		}else{
			autoaimOnbutton.SetActive (false);
			autoaimOffbutton.SetActive (true);
		}
	}

	/// <summary>
	/// Flips the saved Volume flag and applies it to the audio source and to both on/off buttons in
	/// one step.
	/// </summary>
	public void volumechange(){
		if (PlayerPrefs.GetInt ("Volume") == 1) {
			_audiosource.volume = 0f;
			PlayerPrefs.SetInt ("Volume", 0);
			soundOnbutton.SetActive (false);
			sounOffbutton.SetActive (true);
		} else {
			_audiosource.volume = 1f;
			PlayerPrefs.SetInt ("Volume", 1);
			soundOnbutton.SetActive (true);
			sounOffbutton.SetActive (false);
		}
	}

	public void autoaimchange(){
		if (PlayerPrefs.GetInt ("AutoAim") == 1) {
			PlayerPrefs.SetInt ("AutoAim", 0);
			autoaimOnbutton.SetActive (false);
			autoaimOffbutton.SetActive (true);
		} else {
			PlayerPrefs.SetInt ("AutoAim", 1);
			autoaimOnbutton.SetActive (true);
			autoaimOffbutton.SetActive (false);
		}
	}

	public void smallimageclicked(GameObject img){
		img.SetActive (true);
	}

	public void largeimageclicked(GameObject img){
		img.SetActive (false);
	}

	public void yespressed(){
		Application.Quit ();
	}

	void checkendlessmode(){
		// 0 covers both a locked mode and a key that was never set.
		if (PlayerPrefs.GetInt ("EndlessModeUnlocked") == 0) {
			endlessbutton.interactable = false;
			endlesslock.SetActive (true);
			endlessclose.SetActive (true);
			endlessopen.SetActive (false);
		} else {
			endlessbutton.interactable = true;
			endlesslock.SetActive (false);
			endlessclose.SetActive (false);
			endlessopen.SetActive (true);
		}
	}

	public void storymodepressed(){
		checkstorylevels ();
		modepanel.SetActive (false);
		storypanel.SetActive (true);
		_stack.Push (storypanel);
	}

	public void endlessmodepressed(){
		// Checked again here, so nothing happens while endless mode is locked, even if the button
		// is reached.
		if (PlayerPrefs.GetInt ("EndlessModeUnlocked") == 1) {
			modepanel.SetActive (false);
			loadingpanel.SetActive (true);
			result = SceneManager.LoadSceneAsync (2);
			// Holding activation keeps the menu on screen until the loading coroutine releases it.
			result.allowSceneActivation = false;
			AdsManager.instance.hideBanner ();
			// 1 marks endless mode; levelpressed stores 0 for story mode.
			PlayerPrefs.SetInt ("SelectedMode", 1);
			StartCoroutine ("loading");
		}
	}

	/// <summary>
	/// Unlocks levels 0 through StoryLevels inclusive, so levelslock needs at least StoryLevels + 1
	/// entries; for example, StoryLevels 2 hides the locks at indices 0, 1 and 2. With the key
	/// missing, i is 0 and only the first level is open.
	/// </summary>
	void checkstorylevels(){
		oldversionlevels ();
		int i = PlayerPrefs.GetInt ("StoryLevels");
		for (int num = 0; num <= i ; num++) {
			levelslock [num].SetActive (false);
		}
	}

	/// <summary>
	/// Runs only while StoryLevels is absent and sets it from the City*Unlocked flags, taking the
	/// highest one that is set: City5 gives 4, down to City2, which gives 1. If none of them is 1,
	/// StoryLevels stays unset and this check runs again next time.
	/// </summary>
	void oldversionlevels(){
		if (PlayerPrefs.HasKey ("StoryLevels")) {
			return;
		}
		print (PlayerPrefs.GetInt ("City5Unlocked"));
		print (PlayerPrefs.GetInt ("City4Unlocked"));
		print (PlayerPrefs.GetInt ("City3Unlocked"));
		print (PlayerPrefs.GetInt ("City2Unlocked"));
		if (PlayerPrefs.GetInt ("City5Unlocked") == 1) {
			PlayerPrefs.SetInt ("StoryLevels", 4);
		} else if (PlayerPrefs.GetInt ("City4Unlocked") == 1) {
			PlayerPrefs.SetInt ("StoryLevels", 3);
		} else if (PlayerPrefs.GetInt ("City3Unlocked") == 1) {
			PlayerPrefs.SetInt ("StoryLevels", 2);
		} else if (PlayerPrefs.GetInt ("City2Unlocked") == 1) {
			PlayerPrefs.SetInt ("StoryLevels", 1);
		}

		print ("aaa");
	}

	/// <summary>
	/// num is saved as SelectedLevel, and loading then follows the same path as endless mode.
	/// </summary>
	public void levelpressed(int num){
		PlayerPrefs.SetInt ("SelectedLevel", num);
		PlayerPrefs.SetInt ("SelectedMode", 0);
		storypanel.SetActive (false);
		loadingpanel.SetActive (true);
		result = SceneManager.LoadSceneAsync (2);
		result.allowSceneActivation = false;
		AdsManager.instance.hideBanner ();
		StartCoroutine ("loading");
	}

	/// <summary>
	/// Each pass waits 0.07 s, adds one percent and restarts itself by name, so reaching 99 takes
	/// 99 steps, about 6.9 s, before activation is allowed.
	/// </summary>
	IEnumerator loading(){
		yield return new WaitForSeconds (.07f);
		if (loadingcount < 99) {
			loadingcount++;
			loadingtext.text = loadingcount + " %";
			StartCoroutine ("loading");
		} else {
			result.allowSceneActivation = true;
		}
	}
}
