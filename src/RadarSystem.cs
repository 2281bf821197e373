using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While enabled, shows each active enemy within range as a blip placed by its offset from the
/// player; a disabled radar shows none.
/// </summary>
public class RadarSystem : MonoBehaviour {

	public float range = 50f;
	public float scale = 1f;
	public GameObject blip;
	public Transform panel;
	List<GameObject> blips = new List<GameObject> ();

	void Update () {
		int count = 0;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy")) {
			Vector3 offset = enemy.transform.position - transform.position;
			if (offset.magnitude > range) {
				continue;
			}
			if (count == blips.Count) {
				GameObject clone = (GameObject)Instantiate (blip);
				clone.transform.parent = panel;
				blips.Add (clone);
			}
			blips [count].SetActive (true);
			blips [count].transform.localPosition = new Vector3 (offset.x, offset.z, 0) * scale;
			count++;
		}
		HideBlips (count);
	}

	void OnDisable () {
		HideBlips (0);
	}

	void HideBlips (int from) {
		for (int i = from; i < blips.Count; i++) {
			blips [i].SetActive (false);
		}
	}
}
