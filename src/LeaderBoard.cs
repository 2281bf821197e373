/*
 * Keeps a best value under key id: Init seeds it at 0, Submit is true only when the score under
 * scoreData is higher, and Save copies that score across.
 */
using UnityEngine;

[System.Serializable]
public class Leaderboard
{
    public string id, scoreData;

	public void Init()
	{
		if (!PlayerPrefs.HasKey(id))
		{
			PlayerPrefs.SetInt(id, 0);
		}
	}
	
	public void Save()
	{
		PlayerPrefs.SetInt(id, PlayerPrefs.GetInt(scoreData));
		PlayerPrefs.Save();
	}
	
	public bool Submit()
	{
		if(PlayerPrefs.GetInt(scoreData) > PlayerPrefs.GetInt(id))
		{
			return true;
		}
		
		return false;
	}
}
