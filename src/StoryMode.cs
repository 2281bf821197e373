/*
 * While active, and once after each Reload call, checks PlayerPrefs for City2Unlocked through
 * City5Unlocked. For each key found, it swaps that city button's sprite to its Off texture and
 * turns on its ButtonTransition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoryMode : MonoBehaviour {

	public Button City2;
	public Button City3;
	public Button City4;
	public Button City5;

	private bool reload = true;
	
	public void Reload(){
		reload = true;
	}
	
	void Update()	{
		if (gameObject.activeSelf) {
			if (reload) {
				// Only the key's presence counts, not its value, and nothing here reverts a button
				// once changed.
				if (PlayerPrefs.HasKey ("City2Unlocked")) {
					City2.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Texture/City2Off");
					City2.GetComponent<ButtonTransition> ().useTransition = true;
				}
                if (PlayerPrefs.HasKey ("City3Unlocked")) {
					City3.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Texture/City3Off");
					City3.GetComponent<ButtonTransition> ().useTransition = true;
				}
                if (PlayerPrefs.HasKey ("City4Unlocked")) {
					City4.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Texture/City4Off");
					City4.GetComponent<ButtonTransition> ().useTransition = true;
				}
                if (PlayerPrefs.HasKey ("City5Unlocked")) {
					City5.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Texture/City5Off");
					City5.GetComponent<ButtonTransition> ().useTransition = true;
				}
				reload = false;
			}
		} 
	}
}
