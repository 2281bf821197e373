/*
 * Every frame, moves the object along its negated forward vector, at a speed interpolated between
 * the two fields.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour {
	public float initialSpeed = 50.0f, finalSpeed = 100.0f;

	void Update(){
		transform.Translate (-transform.forward * Time.deltaTime * Mathf.Lerp (initialSpeed, finalSpeed, Time.deltaTime));
	}
}
