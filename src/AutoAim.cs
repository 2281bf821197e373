/*
 * Keeps Variable.AutoAim matched to a toggle. It restores the value on Start and saves every
 * change as 1 or 0 under the "AutoAim" key.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoAim : MonoBehaviour {

	public Toggle toggle;

	void Start() {
		// With no saved key, the toggle keeps its scene state.
		if (PlayerPrefs.HasKey ("AutoAim")) {
			Variable.AutoAim = PlayerPrefs.GetInt("AutoAim")==1? true : false;
			toggle.isOn = Variable.AutoAim;
			Debug.Log ("Auto Aim Load Data : " + Variable.AutoAim);
		}
	}

	public void OnValueChanged() {	
		Variable.AutoAim = toggle.isOn;
		PlayerPrefs.SetInt ("AutoAim", toggle.isOn? 1 : 0);
		PlayerPrefs.Save ();
		Debug.Log ("Auto Aim Save Data : " + Variable.AutoAim);
	}	
}
