/*
 * Holds the in-game HUD and end-of-level flow, and publishes a static instance in Awake so other
 * components can reach it from their Start and Update. Enemies report kills to enemycount, which
 * counts down. Three seconds after the count reaches zero, it either completes a story level or
 * asks GameManager to refill an endless wave. Scores, level progress and mode live in player
 * preferences, and the pause, fail and menu actions set the time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameGUI : MonoBehaviour {
	public static GameGUI instance;
	public GameObject pausepanel;
	public GameObject levelcompletepanel;
	public GameObject levelfailpanel;
	public GameObject hitscreen;
	public GameObject crosshair;
	public GameObject allcanvas;
	public GameObject nextbtn;
	public Text bulletsText;
	public Text enemieskilledText;
	public int totalenemies;
	private int mode;
	private int score;
	public Image healthbar;
	private AudioSource _audiosource;
	public RadarSystem radar;
	void Awake()
	{
		instance = this;
		
	}
	void Start () {
		
		// Mode 0 is story; any other value is endless.
		mode=PlayerPrefs.GetInt("SelectedMode");
		_audiosource=GetComponent<AudioSource>();	
		if(PlayerPrefs.GetInt("Volume")==1)
		{
			_audiosource.volume=1;
		}
		else{
			_audiosource.volume=0;
		}
		// The counter shows enemies remaining, not kills.
		enemieskilledText.text=totalenemies.ToString();
		AdsManager.instance.loadInterstitial(0);
	}
	public void showbulletcount(int count)
	{
		bulletsText.text=count.ToString();
	}
	public void enemycount()
	{
		totalenemies--;
		// Each kill adds 5 to the score, which is banked on game over or story completion.
		score+=5;
		if(mode==0)
		{
			enemieskilledText.text=totalenemies.ToString();
			if(totalenemies<=0)
			{
				Invoke("gamecomplete",3f);
			}
		}
		else{
			enemieskilledText.text=totalenemies.ToString();
			if(totalenemies<=0)
			{
				Invoke("resetendlessmode",3f);
			}
		}
	}
	public void playerhealthcount(float val)
	{
		healthbar.fillAmount=val;
		if(val<=0)
		{
			gameover();
		}
	}
	public void showhitscreen()
	{
		// Hits during the 0.2-second flash are ignored rather than extending it.
		if(!hitscreen.activeSelf)
		{
			hitscreen.SetActive(true);
			Invoke("hidehitscreen",0.2f);
		}
	}
	void hidehitscreen()
	{
		hitscreen.SetActive(false);
	}
	void gameover()
	{
		Time.timeScale=0f;
		crosshair.SetActive(false);
		levelfailpanel.SetActive(true);
		radar.enabled=false;
		if(mode==0)
		{
			// Scores accumulate across plays.
			PlayerPrefs.SetInt("StoryModeScore",PlayerPrefs.GetInt("StoryModeScore")+score);
		}
		else{
			PlayerPrefs.SetInt("EndlessModeScore",PlayerPrefs.GetInt("EndlessModeScore")+score);
		}
	}
	void gamecomplete()
	{
		
		crosshair.SetActive(false);
		radar.enabled=false;
		if(mode==0)
		{
		int currentlevel=PlayerPrefs.GetInt("SelectedLevel");

		// Finishing the highest unlocked level unlocks the next one, up to 7: with StoryLevels 3,
		// clearing level 3 sets it to 4. Any other case, including replays, unlocks endless mode.
		if(PlayerPrefs.GetInt("StoryLevels")<7&&currentlevel==PlayerPrefs.GetInt("StoryLevels"))
		{
			PlayerPrefs.SetInt("StoryLevels",PlayerPrefs.GetInt("StoryLevels")+1);
		}
		else{
			
			if(currentlevel==7)
			{
				nextbtn.SetActive(false);

			}
			PlayerPrefs.SetInt("EndlessModeUnlocked",1);
		}
		levelcompletepanel.SetActive(true);
		PlayerPrefs.SetInt("StoryModeScore",PlayerPrefs.GetInt("StoryModeScore")+score);
		}
		
	}
	void resetendlessmode()
	{
		GameObject.Find("GameManager").GetComponent<GameManager>().resetendlessmode();
	}
	public void hideallcanvas()
	{
		allcanvas.SetActive(false);
	}
	
	public void showallcanvas()
	{
		allcanvas.SetActive(true);
	}
	public void pausepressed()
	{
		Time.timeScale=0;
		crosshair.SetActive(false);
		pausepanel.SetActive(true);
		radar.enabled=false;
	}

	public void resumepressed()
	{
		Time.timeScale=1;
		crosshair.SetActive(true);
		pausepanel.SetActive(false);
		radar.enabled=true;
	}
	public void restartpressed()
	{
		// The time scale is reset first because pause and game over leave it at 0, and it stays at
		// that value across scene loads.
		Time.timeScale=1;

		AdsManager.instance.showInterstitial(0);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
	public void homepressed()
	{
		Time.timeScale=1;
		AdsManager.instance.showInterstitial(0);
		SceneManager.LoadScene(1);
	}
	public void nextpressed()
	{
		int currentlevel=PlayerPrefs.GetInt("SelectedLevel");
		// Below level 7 the selection advances and the scene reloads; the last level goes home
		// instead.
		if(currentlevel<7)
		{
			PlayerPrefs.SetInt("SelectedLevel",PlayerPrefs.GetInt("SelectedLevel")+1);
			restartpressed();
		}
		else{
			homepressed();
		}
	}
}
