/*
 * Runs the in-game HUD and the end of a round. On start it switches the screen state, prepares
 * ads, logs the scene and zeroes the per-round counters. During play it refreshes the kill and gun
 * text each frame and sends a progress event every five seconds. Once the round is finished it
 * restores normal speed, adds the round score to the saved total, and on a pass unlocks content by
 * LastLoop before showing the result screen and returning to the menu state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {
    public Text KilledText, GunNameText, GunAmmoText;
    public Button NextButton;
    float trackingTime;

	// Use this for initialization
	void Start () {
		ScreenManager.CurrentScreen = GameScreen.Hud;
		ScreenManager.GamePlay();

        AdsIntegration.Instance.HideBanner();
        AdsIntegration.Instance.LoadInterstitial();

        if (GoogleAnalyticsV3.instance)
            GoogleAnalyticsV3.instance.LogScreen("GamePlay Scene");

        // These three keys are the per-round counters reported by the periodic analytics event;
        // Enemy.Die adds one to EnemiesKilled for each kill.
        PlayerPrefs.SetInt("BarricadesCrossed", 0);
        PlayerPrefs.SetInt("EnemiesKilled", 0);
        PlayerPrefs.SetInt("Dead", 0);
    }
	
	// Update is called once per frame
	void Update () {
		if (ScreenManager.Started)
		{
			KilledText.text = Variable.Killed.ToString();

            if (Player.Instance)
            {
                GunNameText.text = Player.Instance.GetCurrentGun().gunName;
                GunAmmoText.text = Player.Instance.GetCurrentGun().ammo.ToString();
            }

            if (!Player.Instance)
            {
                // With no player object present, play continues at a tenth of normal speed.
                Time.timeScale = 0.1f;
            }

            // deltaTime is scaled, so under slow motion more than five real seconds pass between
            // events.
            trackingTime += Time.deltaTime;

            if(trackingTime > 5f)
            {
                if (GoogleAnalyticsV3.instance)
                {
                    string mode = PlayerPrefs.GetString("CurrentMode");                        

                    if(mode == "Story")
                    {
                        GoogleAnalyticsV3.instance.LogEvent("Story Mode", "Region " + Variable.Loop + " | Baricade " + PlayerPrefs.GetInt("BarricadesCrossed") + " | Killed " + PlayerPrefs.GetInt("EnemiesKilled") + " | Death " + (PlayerPrefs.GetInt("Dead") == 0 ? "No" : "Yes"), " ", 1);
                    }
                    else if (mode == "Endless")
                    {
                        GoogleAnalyticsV3.instance.LogEvent("Endless Mode", "Baricade " + PlayerPrefs.GetInt("BarricadesCrossed") + " | Killed " + PlayerPrefs.GetInt("EnemiesKilled") + " | Death " + (PlayerPrefs.GetInt("Dead") == 0 ? "No" : "Yes"), " ", 1);
                    }
                }

                trackingTime = 0f;
            }
        }

		if (ScreenManager.Finished)
        {
            Variable.SlowGame(1f);

            // The round's mode score is added to its stored running total through DataList.
            if(Variable.StoryMode)
                DataList.SaveStoryModeScore(Variable.StoryModeScore);
            else
                DataList.SaveEndlessModeScore(Variable.EndlessModeScore);

            if (Variable.GameOverStatus == "Failed")
            {
                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.GameOver).GetComponent<Reloader>().Reload();
            }
			else if (Variable.GameOverStatus == "Passed")
			{
                Player.Instance.GetComponent<RadarSystem>().enabled = false;

                // Each finished region unlocks the next: LastLoop 1 unlocks city 2, and so on up
                // to LastLoop 4, which unlocks city 5 and endless mode.
                if (Variable.LastLoop == 1)
                {
                    PlayerPrefs.SetInt("City2Unlocked", 1);
                    PlayerPrefs.Save();
                }

                if (Variable.LastLoop == 2)
                {
                    PlayerPrefs.SetInt("City3Unlocked", 1);
                    PlayerPrefs.Save();
                }

                if (Variable.LastLoop == 3)
                {
                    PlayerPrefs.SetInt("City4Unlocked", 1);
                    PlayerPrefs.Save();
                }

                if (Variable.LastLoop == 4)
                {
                    PlayerPrefs.SetInt("City5Unlocked", 1);
                    PlayerPrefs.Save();
                    PlayerPrefs.SetInt("EndlessModeUnlocked", 1);
                    PlayerPrefs.Save();
                }

                ScreenManager.SetActive("Canvas", null, "Canvas", null, GameScreen.Completed).GetComponent<Reloader>().Reload();
            }

            ScreenManager.Menu();
		}
	}
}
