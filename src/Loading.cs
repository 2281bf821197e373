/*
 * After Release, each active frame forces normal time and starts the scene load once with
 * activation held back. It also raises a shown percentage by a random 8 to 30 per second,
 * unrelated to the real load progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	public string sceneName;
	private AsyncOperation async = null;
	private bool loadStarted;
	private float time;
	private float percentage;
	public Text loadingText;
	private bool loading;

	public void Release(){
		loading = true;
	}

	void Update(){
		if (gameObject.activeSelf && loading) {
			if (Time.timeScale != 1) {
				Time.timeScale = 1;
			}

			if (loadingText) {
				loadingText.text = ((int)percentage) + " %";
			}

			if (!loadStarted) {
				StartCoroutine(BeginLoading(sceneName));
				loadStarted = true;
			}
			if (loadStarted) {
				if (percentage < 100) {
					percentage = percentage + Random.Range(8f, 30f) * Time.deltaTime;
				} else {
					percentage = 100;
				}
				// A new EndLoading starts every frame; each waits 0.4 s and allows activation only
				// if the counter is at 100.
				StartCoroutine (EndLoading ());
			}


		}

	}

	IEnumerator BeginLoading(string levelName) {
		async = Application.LoadLevelAsync(levelName);
		async.allowSceneActivation = false;
		yield return async;		
	}

	IEnumerator EndLoading() {
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.3f);
		if (async != null) {
			if (percentage >= 100) {
				async.allowSceneActivation = true;
			}	
		}
	}
	
	public float GetProgress() {
		return percentage;
	}
}
