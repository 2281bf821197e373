/*
 * Restores the saved volume at start and saves every slider change. Percentages are truncated:
 * 0.755 shows as "75 %".
 */
using UnityEngine;
using UnityEngine.UI;
public class VolumeSlider : MonoBehaviour {
	public Slider slider;
	public Text value;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey ("Volume")) {	
			float v = PlayerPrefs.GetFloat ("Volume");
			Variable.Volume = v;
			slider.value = v;
			value.text = ((int)(v * 100)).ToString ("0") + " %";
			ScreenManager.UpdateVolume (Variable.Volume);
		}
	}
	public void OnValueChanged(){
		value.text = ((int)(slider.value * 100)).ToString ("0") + " %";
		Variable.Volume = slider.value;
		// Each change updates Variable.Volume, pushes it to ScreenManager and writes it to
		// PlayerPrefs at once.
		ScreenManager.UpdateVolume (Variable.Volume);
		PlayerPrefs.SetFloat ("Volume", slider.value);
		PlayerPrefs.Save ();
	}
}
