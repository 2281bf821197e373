/*
 * Restores a saved sensitivity into Variable.Sensitivity and the slider on Start. Each slider
 * change is shown with one decimal and saved under "Sensitivity".
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivitySlider : MonoBehaviour {
	public Slider slider;
	public Text value;

	void Start() {
		if (PlayerPrefs.HasKey ("Sensitivity")) {
			float sen = PlayerPrefs.GetFloat ("Sensitivity");
			Variable.Sensitivity = sen;
			slider.value = sen;
			value.text = sen.ToString ("0.0");
		}
	}

	public void OnValueChanged() {		
		value.text = slider.value.ToString ("0.0");
		Variable.Sensitivity = slider.value;
		PlayerPrefs.SetFloat ("Sensitivity", slider.value);
		PlayerPrefs.Save ();
	}	
}
