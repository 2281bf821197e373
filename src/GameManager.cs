/*
 * Sets up the level when the scene starts. Story mode activates the level object, spawn point and
 * enemy total for the saved level, while endless mode places the player at spawn point 0 and
 * activates every enemy in endlessenemies. Both modes enable one random health pack, and
 * resetendlessmode revives the same enemies for the next wave. GameGUI.instance must exist before
 * Start runs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public GameObject[] levels;
	public Transform[] playerposition;
	public Transform player;
	public int [] totalenemies;
	public GameObject[] endlessenemies;
	public GameObject[] healthpacks;
	
	void Start () {
	
		if(PlayerPrefs.GetInt("SelectedMode")==0)
		{
			storymode();
		}
		else
		{
			endlessmode();
		}
	}
	void storymode()
	{
		// SelectedLevel indexes levels, playerposition and totalenemies directly, so each array
		// needs an entry for every level number.
		int currentlevel=PlayerPrefs.GetInt("SelectedLevel");
		player.position=playerposition[currentlevel].position;
		player.rotation=playerposition[currentlevel].rotation;
		levels[currentlevel].SetActive(true);
		GameGUI.instance.totalenemies=totalenemies[currentlevel];
		// The integer form of Random.Range excludes the upper bound, so every pack index can be
		// chosen.
		healthpacks[Random.Range(0,healthpacks.Length)].SetActive(true);
	}
	void endlessmode()
	{
	
		GameGUI.instance.totalenemies=endlessenemies.Length;
		player.position=playerposition[0].position;
		player.rotation=playerposition[0].rotation;
		for(int i=0;i<endlessenemies.Length;i++)
		{
			endlessenemies[i].transform.parent=null;
			endlessenemies[i].SetActive(true);
		}
		healthpacks[Random.Range(0,healthpacks.Length)].SetActive(true);
	}
	public void resetendlessmode()
	{
		for(int i=0;i<endlessenemies.Length;i++)
		{
			endlessenemies[i].GetComponent<EnemyAI>().resetenemy();
			endlessenemies[i].SetActive(true);
			
		}
		healthpacks[Random.Range(0,healthpacks.Length)].SetActive(true);
		if(GameGUI.instance)
		{
			GameGUI.instance.totalenemies=endlessenemies.Length;
			GameGUI.instance.enemieskilledText.text=endlessenemies.Length.ToString();
		}
	}
}
