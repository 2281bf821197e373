/*
 * Handles UI button presses by button name. Click runs the SwitchScreen coroutine, which shows the
 * button's "On" sprite and disables the button. For listed buttons it also sets the delays and
 * plays the click sound. After animDelay it restores the "Off" sprite, and after triggerDelay it
 * re-enables the button. It then dispatches on the name to screen changes through ScreenManager,
 * game state resets in Variable, score saves, PlayerPrefs unlock checks and scene loads through
 * the Loading screen. The remaining public methods forward input to Player.Instance, often
 * choosing the action by the player's first- or third-person mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Transition : MonoBehaviour {
    [Header("Transition Info")]
    public bool useTransition = true;
    /// <summary>
    /// Prefix for Resources sprite paths; the button name plus "On" or "Off" is appended to it.
    /// </summary>
    public string buttonPath;
    public AudioClip buttonAudio;
    /// <summary>
    /// Seconds the pressed sprite stays visible. SwitchScreen overwrites it for known buttons, so
    /// any other button uses whatever value was last set, starting from the Inspector value.
    /// </summary>
    public float animDelay;
    /// <summary>
    /// Seconds between restoring the sprite and re-enabling the button and running its action.
    /// </summary>
    public float triggerDelay;
    public GameObject helppanel;
    /// <summary>
    /// Static, so it is shared by every Transition instance. It is true from the start of
    /// SwitchScreen until after triggerDelay, just before the button's action runs.
    /// </summary>
    public static bool ButtonPressed = false;


    /// <summary>
    /// The Z key calls shootrun on every frame it goes down, on any screen, so Player.Instance must
    /// exist whenever this component is active.
    /// </summary>
    void Update(){
		if(Input.GetKeyDown(KeyCode.Z)){
			Player.Instance.shootrun();
		}
	}

    public void Click(string control) {
        // The coroutine is started by its string name with a single argument, the form Unity's
        // string overload supports.
        StartCoroutine("SwitchScreen", control);
    }
    public void ClickSound() {
        GetComponent<AudioSource>().clip = buttonAudio;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Precondition: an active GameObject named exactly control must exist, with Image and Button
    /// components, because GameObject.Find searches only active objects and each lookup is
    /// dereferenced directly.
    /// </summary>
    IEnumerator SwitchScreen(string control) {
        ButtonPressed = true;
        // For control "PlayButton", the sprites load from buttonPath + "PlayButtonOn" and
        // buttonPath + "PlayButtonOff".
        Sprite onSprite = Resources.Load<Sprite>(buttonPath + control + "On");
        Sprite offSprite = Resources.Load<Sprite>(buttonPath + control + "Off");
        // Sprites are swapped only when this component allows it. A ButtonTransition on the button
        // can also veto the swap through its own useTransition flag. A button without a
        // ButtonTransition always swaps.
        if(useTransition) {
            if(GameObject.Find(control).GetComponent<ButtonTransition>()) {
                if(GameObject.Find(control).GetComponent<ButtonTransition>().useTransition) {
                    GameObject.Find(control).GetComponent<Image>().sprite = onSprite;
                }
            }
            else {
                GameObject.Find(control).GetComponent<Image>().sprite = onSprite;
            }
        }
        // Disabling the button for the whole delay stops repeated taps from starting overlapping
        // coroutines for the same button.
        GameObject.Find(control).GetComponent<Button>().interactable = false;
        // NextGunButton gets very short delays and no click sound, so switching weapons responds
        // almost at once.
        if(control == "NextGunButton") {
            animDelay = 0.05f;
            triggerDelay = 0.05f;
        }
        // Menu and navigation buttons share a 0.3 s pressed look, a 0.1 s trigger delay and the
        // click sound.
        if(control == "PlayButton" || control == "ExitButton" || control == "SettingButton" || control == "YesButton" || control == "NoButton" || control == "RateButton" || control == "MoreButton" ||
            control == "FacebookButton" || control == "TwitterButton" || control == "LeaderboardButton" || control == "AchievementButton" || control == "ResumeButton" || 
            control == "RetryButton" || control == "PauseButton" || control == "MenuButton" || control == "NextButton" || control == "BackButton" || control == "RestartButton" ||
            control == "MenuFromPauseButton" || control == "HelpButton") {
            animDelay = 0.3f;
            triggerDelay = 0.1f;
            ClickSound();
        }
        if(control == "StoryModeButton" || control == "EndlessModeButton" || control == "City1" || control == "City2" || control == "City3" || control == "City4" || control == "City5") {
            animDelay = 0.3f;
            triggerDelay = 0.1f;
            ClickSound();
        }
        // WaitForSeconds runs on scaled time, so the time scale is set to 1 first. Otherwise a
        // press made while time is frozen, such as on the pause screen, would never finish its
        // wait.
        Time.timeScale = 1;
        yield return new WaitForSeconds(animDelay);
        if(useTransition) {
            if(GameObject.Find(control).GetComponent<ButtonTransition>()) {
                if(GameObject.Find(control).GetComponent<ButtonTransition>().useTransition) {
                    GameObject.Find(control).GetComponent<Image>().sprite = offSprite;
                }
            }
            else {
                GameObject.Find(control).GetComponent<Image>().sprite = offSprite;
            }
        }
        yield return new WaitForSeconds(triggerDelay);
        // The button is re-enabled before its action runs. Actions that load another scene
        // therefore start with the button already usable again.
        GameObject.Find(control).GetComponent<Button>().interactable = true;
        ButtonPressed = false;
        // Going back hides any visible locked-content message on the Mode or Story screen and
        // resets its fade, so it does not reappear half-faded later.
        if(control == "BackButton") {
            if(ScreenManager.CurrentScreen == GameScreen.Mode) {
                ScreenManager.GetChild(GameScreen.Mode, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Mode, "Message").SetActive(false);
            }
            if(ScreenManager.CurrentScreen == GameScreen.Story) {
                ScreenManager.GetChild(GameScreen.Story, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(false);
            }
            ScreenManager.Instance.HandleAndroidBackButton(false);
        }
        if(control == "PlayButton") {
            // ScreenManager.SetActive returns the activated screen object, and each screen's own
            // reload method is called to refresh it on entry.
            ScreenManager.SetActive(GameScreen.Mode).GetComponent<Mode>().Reload();
        }
        if(control == "ExitButton") {
            ScreenManager.SetActive(GameScreen.MainMenu).GetComponent<Reloader>().Reload();
        }
        if(control == "SettingButton") {
            ScreenManager.SetActive(GameScreen.Setting).GetComponent<Reloader>().Reload();
        }
		if (control == "HelpButton") {
			ScreenManager.SetActive(GameScreen.Help).GetComponent<Reloader>().Reload();
		}
        if(control == "YesButton") {
            Application.Quit();
        }
        if(control == "NoButton") {
            ScreenManager.SetActive(GameScreen.About).GetComponent<Reloader>().Reload();
        }
        if(control == "RateButton") {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shooter");
        }
        if(control == "MoreButton") {
            Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        }
        // Pausing slows the game through Variable, switches ScreenManager to menu state and
        // disables the player's radar, then shows the Paused screen. ResumeButton undoes these
        // steps.
        if(control == "PauseButton") {
            Variable.SlowGame(1f);
            ScreenManager.Menu();
            Player.Instance.gameObject.GetComponent<RadarSystem>().enabled = false;
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Paused).GetComponent<Reloader>().Reload();
        }
        if(control == "ResumeButton") {
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Hud);
            Player.Instance.gameObject.GetComponent<RadarSystem>().enabled = true;
            ScreenManager.GamePlay();
            // Resume shows the HUD and re-enables the radar before returning ScreenManager to
            // gameplay and calling TimeRelease.
            ScreenManager.TimeRelease();
        }
        // Restart saves the current score only when invoked from the Paused screen, then resets
        // state and reloads the GamePlay scene through the Loading screen.
        if(control == "RestartButton") {
            if(Variable.StoryMode) {
                if(ScreenManager.CurrentScreen == GameScreen.Paused) {
                    DataList.SaveStoryModeScore(Variable.StoryModeScore);
                }
                // Reset runs first, then Loop, LastLoop and StoryMode are written back, so the
                // same city is replayed whatever Reset does to them. Loop is always LastLoop minus
                // one: LastLoop 3 gives Loop 2. Setting LastLoop to its own value means only one
                // branch matches. A LastLoop outside 1 to 4 skips the reset entirely and only
                // reloads the scene.
                if(Variable.LastLoop == 1) {
                    Variable.Reset();
                    Variable.Loop = 0;
                    Variable.LastLoop = 1;
                    Variable.StoryMode = true;
                }
                if(Variable.LastLoop == 2) {
                    Variable.Reset();
                    Variable.Loop = 1;
                    Variable.LastLoop = 2;
                    Variable.StoryMode = true;
                }
                if(Variable.LastLoop == 3) {
                    Variable.Reset();
                    Variable.Loop = 2;
                    Variable.LastLoop = 3;
                    Variable.StoryMode = true;
                }
                if(Variable.LastLoop == 4) {
                    Variable.Reset();
                    Variable.Loop = 3;
                    Variable.LastLoop = 4;
                    Variable.StoryMode = true;
                }
            }
            else {
                if(ScreenManager.CurrentScreen == GameScreen.Paused) {
                    DataList.SaveEndlessModeScore(Variable.EndlessModeScore);
                }
                Variable.Reset();
                Variable.StoryMode = false;
            }
            // sceneName must be set before Release, because Release is what starts the load of
            // that scene.
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
        }
        // Leaving from pause always saves the score of the current mode before loading MainMenu.
        if(control == "MenuFromPauseButton") {
            if(Variable.StoryMode) {
                DataList.SaveStoryModeScore(Variable.StoryModeScore);
            }
            else {
                DataList.SaveEndlessModeScore(Variable.EndlessModeScore);
            }
            ScreenManager.Menu();
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "MainMenu";
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
        }
        // Retry repeats the Restart state reset for the current city or endless mode, but saves no
        // score.
        if(control == "RetryButton") {
            if(Variable.StoryMode) {
                if(Variable.LastLoop == 1) {
                    Variable.Reset();
                    Variable.Loop = 0;
                    Variable.LastLoop = 1;
                    Variable.StoryMode = true;
                }
                if(Variable.LastLoop == 2) {
                    Variable.Reset();
                    Variable.Loop = 1;
                    Variable.LastLoop = 2;
                    Variable.StoryMode = true;
                }
                if(Variable.LastLoop == 3) {
                    Variable.Reset();
                    Variable.Loop = 2;
                    Variable.LastLoop = 3;
                    Variable.StoryMode = true;
                }
                if(Variable.LastLoop == 4) {
                    Variable.Reset();
                    Variable.Loop = 3;
                    Variable.LastLoop = 4;
                    Variable.StoryMode = true;
                }
            }
            else {
                Variable.Reset();
                Variable.StoryMode = false;
            }
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
        }
        if(control == "MenuButton") {
            // After the fourth city, going to the menu sets the ShownOneTime flag. A later
            // NextButton on the fourth city then skips the coming-soon screen.
            if (Variable.LastLoop == 4 && !PlayerPrefs.HasKey("ShownOneTime"))
            {
                PlayerPrefs.SetInt("ShownOneTime", 1);
                PlayerPrefs.Save();
            }
            ScreenManager.Menu(); 
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "MainMenu";
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
        }
        // On the fourth city, NextButton shows the coming-soon screen only the first time, tracked
        // by the ShownOneTime key. Every other case loads MainMenu.
        if(control == "NextButton") {
            if(Variable.LastLoop == 4) {
                if(!PlayerPrefs.HasKey("ShownOneTime")) {
                    ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.CommingSoon);
                    PlayerPrefs.SetInt("ShownOneTime", 1);
                    PlayerPrefs.Save();
                }
                else {
                    ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
                    ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "MainMenu";
                    ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
                    // CurrentScreen is set to Story after the load begins, so ScreenManager
                    // reports the story screen as current.
                    ScreenManager.CurrentScreen = GameScreen.Story;
                }
            }
            else {
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "MainMenu";
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
                ScreenManager.CurrentScreen = GameScreen.Story;
            }
        }
        if (control == "FireButton") {
            Fire();
        }
        if (control == "ZoomButton") {
            Zoom();
        }
        if (control == "NextGunButton") {
            NextGun();
        }
        // These scene-side Up and Down buttons always stop firing and move the player's position.
        // The public UpButton and DownButton methods instead choose the action by player mode.
        if (control == "DownButton") {
            Player.Instance.CanFire = false;
            Player.Instance.PreviousPosition();
                }
        if (control == "UpButton") {
            Player.Instance.CanFire = false;
            Player.Instance.NextPosition();
        }
        if (control == "DownButtonFPS") {
            Player.Instance.headLocked = false;
        }
        if (control == "UpButtonFPS") {
        Player.Instance.headLocked = true;
        }
        if(control == "StoryModeButton") {
            // The chosen mode is stored in PlayerPrefs under CurrentMode before the Story screen
            // is shown.
            PlayerPrefs.SetString("CurrentMode", "Story");
            ScreenManager.GetChild(GameScreen.Mode, "Message").GetComponent<FadeOut>().Reset();
            ScreenManager.GetChild(GameScreen.Mode, "Message").SetActive(false);
            ScreenManager.SetActive(GameScreen.Story).GetComponent<StoryMode>().Reload();
        }
        if(control == "EndlessModeButton") {
            PlayerPrefs.SetString("CurrentMode", "Endless");
            // Endless mode starts only when the EndlessModeUnlocked key exists. Otherwise the Mode
            // screen's locked message is shown and nothing else changes.
            if(PlayerPrefs.HasKey("EndlessModeUnlocked")) {
                Variable.Reset();
                Variable.Loop = 0;
                Variable.StoryMode = false;
                ScreenManager.GetChild(GameScreen.Mode, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Mode, "Message").SetActive(false);
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
            }
            else {
                ScreenManager.GetChild(GameScreen.Mode, "Message").SetActive(true);
            }
        }
        // City1 needs no unlock key. The Loading screen is shown with its scene set, but it is not
        // released here. ProcessInterstitial runs one second later to decide whether an ad comes
        // first.
        if(control == "City1") {
            Variable.Reset();
            Variable.Loop = 0;
            Variable.LastLoop = 1;
            Variable.StoryMode = true;
            ScreenManager.GetChild(GameScreen.Story, "Message").GetComponent<FadeOut>().Reset();
            ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(false);
            ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
            Invoke("ProcessInterstitial", 1f);
        }
        if(control == "City2") {
            // Cities 2 to 4 need a CityNUnlocked key and then set Loop to N minus one and LastLoop
            // to N. Without the key, only the Story screen's locked message is shown.
            if(PlayerPrefs.HasKey("City2Unlocked")) {
                Variable.Reset();
                Variable.Loop = 1;
                Variable.LastLoop = 2;
                Variable.StoryMode = true;
                ScreenManager.GetChild(GameScreen.Story, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(false);
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
                Invoke("ProcessInterstitial", 1f);
            }
            else {
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(true);
            }
        }
        if(control == "City3") {
            if(PlayerPrefs.HasKey("City3Unlocked")) {
                Variable.Reset();
                Variable.Loop = 2;
                Variable.LastLoop = 3;
                Variable.StoryMode = true;
                ScreenManager.GetChild(GameScreen.Story, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(false);
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
                Invoke("ProcessInterstitial", 1f);
            }
            else {
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(true);
            }
        }
        if(control == "City4") {
            if(PlayerPrefs.HasKey("City4Unlocked")) {
                Variable.Reset();
                Variable.Loop = 3;
                Variable.LastLoop = 4;
                Variable.StoryMode = true;
                ScreenManager.GetChild(GameScreen.Story, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(false);
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
                ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().sceneName = "GamePlay";
                Invoke("ProcessInterstitial", 1f);
            }
            else {
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(true);
            }
        }
        if(control == "City5") {
            // Even when unlocked, City5 only shows the coming-soon screen and does not touch game
            // state.
            if(PlayerPrefs.HasKey("City5Unlocked")) {
                ScreenManager.GetChild(GameScreen.Story, "Message").GetComponent<FadeOut>().Reset();
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(false);
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.CommingSoon);
            }
            else {
                ScreenManager.GetChild(GameScreen.Story, "Message").SetActive(true);
            }
        }
    }
    /// <summary>
    /// In third person this steps to the previous position; in first person it unlocks the head.
    /// UpButton mirrors this with the next position and a locked head.
    /// </summary>
    public void DownButton() {
        if (Player.Instance.mode == PlayerMode.ThirdPersonController) {
            Player.Instance.PreviousPosition();
        }
        else if (Player.Instance.mode == PlayerMode.FirstPersonController) {
            Player.Instance.headLocked = false;
        }
    }
    public void UpButton() {
        if (Player.Instance.mode == PlayerMode.ThirdPersonController) {
            Player.Instance.NextPosition();
        }
        else if (Player.Instance.mode == PlayerMode.FirstPersonController) {
            Player.Instance.headLocked = true;
        }
    }

    /// <summary>
    /// In third person, the first press crouches and enables firing, and later presses call
    /// LockThirdPerson. In first person, every press fires directly.
    /// </summary>
    public void Fire() {
        if (Player.Instance.mode == PlayerMode.ThirdPersonController) {
            if (!Player.Instance.CanFire) {
                Player.Instance.Play("Crouch", 0.0f);
                Player.Instance.CanFire = true;
            }
            else {
                Player.Instance.LockThirdPerson();
            }
        }
        else if (Player.Instance.mode == PlayerMode.FirstPersonController) {
            Player.Instance.FireFirstPerson();
        }
    }
    public void Zoom() {
        // Switching from third to first person hides the joystick, autofire button and
        // third-person crosshair, and stops firing before the crouch and the switch. In first
        // person the same button calls Hide instead.
        if (Player.Instance.mode == PlayerMode.ThirdPersonController) {
            Player.Instance.joystick.gameObject.SetActive(false);
            Player.Instance.autofireButton.SetActive(false);
            Player.Instance.Crosshairtps.SetActive(false);
            Player.Instance.CanFire = false;
            Player.Instance.Play("Crouch", 0.0f);
            Player.Instance.setfps();
        }
        else if (Player.Instance.mode == PlayerMode.FirstPersonController) {
            Player.Instance.Hide();
        }
    }
    /// <summary>
    /// Meant as a hold pair: the press enables firing and the release disables it.
    /// </summary>
    public void autofiredown(){
		Player.Instance.CanFire = true;
	}
	public void autofiredownup(){
		Player.Instance.CanFire = false;
	}
    public void NextGun() {
        Player.Instance.NextGun();
    }
    public void OnPointerDown() {
        Player.Instance.OnPointerDown();
    }
    public void OnPointerUp() {
        Player.Instance.OnPointerUp();
    }
    /// <summary>
    /// Shows or hides whichever object the button passes in.
    /// </summary>
    public void smallimageclicked(GameObject img){
		img.SetActive (true);
	}
	public void largeimageclicked(GameObject img){
		img.SetActive (false);
	}

    public void helpclicked(){
		helppanel.SetActive (true);
	}
	public void backclicked(){
		helppanel.SetActive (false);
	}

    /// <summary>
    /// Called by name through Invoke, one second after a city is chosen. If an interstitial is
    /// ready, it stores ResultCode 0 and shows it without releasing the Loading screen here.
    /// Otherwise it releases the Loading screen immediately.
    /// </summary>
    void ProcessInterstitial() {
        if(AdsIntegration.Instance.IsInterstitialLoaded()) {
            PlayerPrefs.SetInt("ResultCode", 0);
            AdsIntegration.Instance.ShowInterstitial();
        }
        else {
            ScreenManager.GetChild("Canvas", GameScreen.Loading).GetComponent<Loading>().Release();
        }
    }
}
