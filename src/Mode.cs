/*
 * While active, and once after each Reload call, fills the story and endless total score texts
 * from DataList. If "EndlessModeUnlocked" exists in PlayerPrefs, it also swaps the endless button
 * sprite and turns on its ButtonTransition.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mode : MonoBehaviour {
	public Button EndlessModeButton;
	public Text StoryModeScoreText;
	public Text EndlessModeScoreText;
	private bool reload = true;

	public void Reload(){
		reload = true;
	}

	void Update()	{
		if (gameObject.activeSelf) {
			if (reload) {
				//update all kind of values here for the first time
				StoryModeScoreText.text = DataList.GetStoryModeTotalScore ().ToString();
				EndlessModeScoreText.text = DataList.GetEndlessModeTotalScore ().ToString();
				if (PlayerPrefs.HasKey ("EndlessModeUnlocked")) {
					EndlessModeButton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Texture/EndlessModeButtonOff");
					EndlessModeButton.GetComponent<ButtonTransition> ().useTransition = true;
				}
				reload = false;
			}
		} 
	}
}
