/*
 * Keeps one persistent instance that switches UI screens by name. A screen is shown by
 * deactivating the children of parent objects, except listed names, and activating one child, with
 * static CurrentScreen recording it. It can show a splash child, then after lifeTime seconds load
 * a scene, run the current screen's transition, or enable an object. Escape follows the current
 * ScreenInfo's back target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

[RequireComponent (typeof(AudioSource))]
public class ScreenManager : MonoBehaviour {

	public static ScreenManager Instance = null;

	[Header ("Screen Transition Info")]
	public List<ScreenInfo> screenList;
	public string currentScreen;
	public static string CurrentScreen;
	public bool handleBack;
	public AudioClip clickAudio;
	bool pressed;

	[Header ("Splash Info")]
	public bool isSplash = true;
	public float lifeTime = 4;
	public string splashParent;
	public string splashName;
	public bool triggerIsScene = false;
	public string trigger;
	public GameObject triggerObject;
	bool SplashShown = false;

	public static bool Started;
	public static bool Finished;

	void Awake(){
		// A later copy destroys itself, so Instance and the static screen state stay with the
		// first object.
		if (Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
			GetComponent<AudioSource> ().clip = clickAudio;
			GetComponent<AudioSource> ().playOnAwake = false;
            // Seeded once from the inspector; later screen changes update only this static field.
            CurrentScreen = currentScreen;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
	}

	void Start(){
        if (isSplash && !SplashShown) {
			HideAllChildren (splashParent, null);
			GetChild (splashParent, splashName).SetActive (true);
			Invoke ("LifeTime", lifeTime);
		}
	}

	void Update () {
		// Escape is ignored on the loading, gameplay and HUD screens, and while a Transition
		// button press is active.
		if (Input.GetKeyDown (KeyCode.Escape) && !Transition.ButtonPressed && handleBack && !pressed) {
			if (CurrentScreen != GameScreen.Loading && CurrentScreen != GameScreen.GamePlay && CurrentScreen != GameScreen.Hud) {
				pressed = true;
			}
		}
		// pressed stays set until the back transition runs, so a press made while the click sound
		// plays is retried every frame.
		if (pressed) {
			HandleAndroidBackButton (true);
		}
	}

	void LifeTime() {
		// With triggerIsScene the name is loaded as a scene; otherwise any non-empty name just
		// runs the current screen's ScreenInfo transition.
		if (triggerIsScene && trigger != null && trigger != string.Empty && trigger.Length > 0) {
			Application.LoadLevel (trigger);
		} else  if (!triggerIsScene && trigger != null && trigger != string.Empty && trigger.Length > 0){
			ScreenInfo si = GetCurrentScreen();
			SetActive (si.parentName, si.parentExceptions, si.toParentName, si.toParentExceptions, si.name);
		} else if (triggerObject) {
			triggerObject.SetActive (true);
		} else {
		    Debug.LogError("No Trigger Object/Trigger has been assigned in the inspector.");
		}
		SplashShown = true;
	}

	public static T Get<T>(string name){		
		var go = GameObject.Find(name);
		var c = go.GetComponent(typeof(T));
		return (T) System.Convert.ChangeType(c,typeof(T));
	}

	public static void HideAllChildren(string parentName, string[] exceptions){		
		// GameObject.Find only finds active objects, so the parent must be active; children are
		// matched to exceptions by exact name.
		int childCount = GameObject.Find (parentName).transform.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = GameObject.Find (parentName).transform.GetChild (i);
			if (exceptions != null && exceptions.Length > 0) {
				bool isException = false;
				for (int j = 0; j < exceptions.Length; j++) {
					string name = exceptions [j];
					if (child.name == name) {
						isException = true;
						break;
					}		
				}
				if (!isException) {
					child.gameObject.SetActive (false);
				}
			} else {
				child.gameObject.SetActive (false);
			}
		}
	}

	public static GameObject GetChild(string parentName, string childName){
		int childCount = GameObject.Find (parentName).transform.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = GameObject.Find (parentName).transform.GetChild (i);
			if (childName == child.name) {
				return child.gameObject;
			}
		}
		Debug.LogError ("Invalid name for parent or child.");
		return null;
	}

	/// <summary>
	/// Matches the static CurrentScreen; returns null when no entry has that name, including an
	/// empty list.
	/// </summary>
	public ScreenInfo GetCurrentScreen(){
		if (screenList.Count > 0) {
			for (int i = 0; i < screenList.Count; i++) {
				ScreenInfo si = screenList [i];
				if (si.name == CurrentScreen) {
					return si;
				}
			}
		} 
		return null;
	}

	public ScreenInfo GetScreen(string name){
		if (screenList.Count > 0) {
			for (int i = 0; i < screenList.Count; i++) {
				ScreenInfo si = screenList [i];
				if (si.name == name) {
					return si;
				}
			}
		} 
		return null;
	}	

	/// <summary>
	/// name must be a screen in screenList, or this throws.
	/// </summary>
	public static GameObject SetActive(string name){
		ScreenInfo si = Instance.GetScreen (name);
		HideAllChildren (si.parentName, si.parentExceptions);
		GameObject go = GetChild (si.parentName, si.name);
		go.SetActive (true);
		CurrentScreen = si.name;
		return go;
	}

	public static GameObject SetActive(string fromParentName, string[] fromParentExceptions, string toParentName, string[] toParentExceptions, string childName){
		HideAllChildren (fromParentName, fromParentExceptions);
		HideAllChildren (toParentName, toParentExceptions);
		GameObject go = GetChild (toParentName, childName);
		go.SetActive (true);
		CurrentScreen = childName;
		return go;
	}

	/// <summary>
	/// Uses the first entry named CurrentScreen: moves to its "to" screen, then reloads that
	/// screen's Reloader. If the click sound is still playing, it only leaves pressed set so Update
	/// tries again.
	/// </summary>
	public void HandleAndroidBackButton(bool playSound){		
		if(screenList.Count > 0){
			for (int i = 0; i < screenList.Count; i++) {
				if (CurrentScreen == screenList [i].name) {
					if (!Instance.GetComponent<AudioSource>().isPlaying) {
						Reloader reloader = SetActive (screenList [i].parentName, screenList [i].parentExceptions, 
							 screenList [i].toParentName, screenList [i].toParentExceptions, screenList [i].to).GetComponent<Reloader>();
						reloader.Reload ();
						if (playSound) {
							Instance.GetComponent<AudioSource> ().Play ();
						}
						pressed = false;
					} else {
						pressed = true;
					}
					break;
				}
			}
		}
	}

	public static string GetSavePath(string filename){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			// Drops the last five characters and the last path segment, then adds Documents:
			// "/a/b/App.app/Data" becomes "/a/b/Documents/filename".
			string path = Application.dataPath.Substring (0, Application.dataPath.Length - 5);
			path = path.Substring (0, path.LastIndexOf ('/'));
			return Path.Combine (Path.Combine (path, "Documents"), filename);
		} else if (Application.platform == RuntimePlatform.Android) {
			string path = Application.persistentDataPath;
			// Drops the last segment, so "/x/y/files" gives "/x/y/filename".
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine (path, filename);
		} else{
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine (path, filename);
		}
	}

	/// <summary>
	/// Menu, GamePlay and GameOver set the Started/Finished pair to false/false, true/false and
	/// false/true.
	/// </summary>
	public static void Menu(){
		Started = false;
		Finished = false;
	}

	public static void GamePlay(){
		Started = true;
		Finished = false;
	}

	public static void GameOver(){
		Started = false;
		Finished = true;
	}

	/// <summary>
	/// FadeOut and Loading set timeScale back to 1 while they run, which ends this pause.
	/// </summary>
	public static void TimePause() {
		Time.timeScale = 0;
	}

	public static void TimeRelease() {
		Time.timeScale = 1;
	}

	public static void UpdateVolume(float volume) {
		AudioListener.volume = volume;
	}
}
