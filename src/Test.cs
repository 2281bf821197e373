using UnityEngine;

/// <summary>
/// Draws and logs the camera-centre ray every frame, matching the 100-unit reach of the gun raycast
/// but against all layers.
/// </summary>
public class Test : MonoBehaviour {

	Camera _camera;

	// Use this for initialization
	void Start () {
		_camera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		Debug.DrawRay (_camera.transform.position, _camera.transform.forward * 100f, Color.red);
		RaycastHit hit;
		if (Physics.Raycast (_camera.transform.position, _camera.transform.forward, out hit, 100f)) {
			print (hit.transform.name);
		}
	}
}
