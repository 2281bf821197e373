/*
 * Plays the attached AudioSource once, after the first animation clip of the Animator's controller
 * has run its length; Reload rearms it.
 */
using UnityEngine;
using System.Collections;

public class TriggerAudio : MonoBehaviour {
	private bool processed;
	private bool played;


	void Update(){
		if (!processed & !played) {
			processed = true;
			StartCoroutine (PlaySound (GetComponent<Animator> ().runtimeAnimatorController.animationClips [0].length));
		}
	}
	IEnumerator PlaySound(float length){
		yield return new WaitForSeconds(length);
		GetComponent<AudioSource> ().Play ();
		processed =false;
		played = true;
		// For MenuFromPauseButton, the sound is followed by switching ScreenManager to menu state
		// and pausing time.
		if (transform.name == "MenuFromPauseButton") {
			ScreenManager.Menu ();
			ScreenManager.TimePause ();
		}
	}
	public void Reload(){
		processed = false;
		played = false;
	}
}
