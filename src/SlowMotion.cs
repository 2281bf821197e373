/*
 * Keeps Variable.SlowMotion in step with a toggle, restoring it from the "SlowMotion" key on Start
 * and saving 1 or 0 on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlowMotion : MonoBehaviour {
	public Toggle toggle;
	
	void Start() {
		if (PlayerPrefs.HasKey ("SlowMotion")) {
			Variable.SlowMotion = PlayerPrefs.GetInt("SlowMotion")==1? true : false;
			toggle.isOn = Variable.SlowMotion;
			Debug.Log ("SlowMotion Load Data : " + Variable.SlowMotion);
		}
	}
	
	public void OnValueChanged() {	
		Variable.SlowMotion = toggle.isOn;
		PlayerPrefs.SetInt ("SlowMotion", toggle.isOn? 1 : 0);
		PlayerPrefs.Save ();
		Debug.Log ("SlowMotion Save Data : " + Variable.SlowMotion);
	}	
}
