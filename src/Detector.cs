/*
 * Trigger volume that, each physics step, alerts every overlapping object whose root is tagged
 * Enemy and is not yet alert, stops its firing and adds it to nearbyEnemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Detector : MonoBehaviour {
	public List<GameObject> nearbyEnemies = new List<GameObject>();

	void Start () {
		nearbyEnemies.Clear ();
	}

	void OnTriggerStay(Collider surface){
		GameObject root = surface.transform.root.gameObject;
		if (root.tag == "Enemy" && !root.GetComponent<Enemy>().IsAlert) {
			root.GetComponent<Enemy>().Alert();
			root.GetComponent<Enemy>().StopFiring();
			nearbyEnemies.Add (root);
		}
	}
}
