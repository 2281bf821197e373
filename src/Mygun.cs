/*
 * Fires the player's gun: shoot is rate-limited, plays the fire animation and sound, and raycasts
 * from the centre of the main camera. A hit deals 1 damage to the EnemyAI on the hit object's
 * root, or, for a sniper head shot, spawns a bullet that follows the head.
 */
using UnityEngine;

public class Mygun : MonoBehaviour {

	public bool isSniper;
	public float firerate;
	/// <summary>
	/// Time.time after which the next shot is allowed; shoot and playreloadgunanim both move it
	/// forward.
	/// </summary>
	float firetime;

	public GameObject bullet;

	public GameObject muzzle;
	public GameObject bloodeffect;
	[HideInInspector] public Transform target;
	public Transform firingposition;


	[HideInInspector] public Animation _animation;

	public AnimationClip fire;
	public AnimationClip firerun;
	public AnimationClip hidegun;
	public AnimationClip reloadgun;
	public AnimationClip run;

	AudioSource _audiosource;
	public AudioClip firesound;

	Camera _camera;

	public LayerMask castlayer;

	// Use this for initialization
	void Start () {
		_animation = GetComponent<Animation> ();

		_audiosource = GetComponent<AudioSource> ();
		// A missing Volume key reads 0 here and mutes the gun.
		if (PlayerPrefs.GetInt ("Volume") == 1) {
			_audiosource.volume = 1f;
		} else {
			_audiosource.volume = 0f;
		}
		_camera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public bool shoot(){
		if (Time.time > firetime) {
			// For example, firerate 0.2 at time 10 blocks shots until after 10.2, and shoot
			// returns false for any call in between.
			firetime = Time.time + firerate;
			_animation.Play (fire.name);
			_audiosource.PlayOneShot (firesound);
			RaycastHit hit;
			if (firingposition) {
				Instantiate (muzzle, firingposition.position, firingposition.rotation);
			}
			// The ray runs 100 units and tests only the layers in castlayer; a miss still counts
			// as a shot fired.
			if (Physics.Raycast (_camera.transform.position, _camera.transform.forward, out hit, 100, castlayer)) {
				print (hit.collider);
				if (hit.collider.tag == "Enemy") {
					Instantiate (bloodeffect, hit.point, Quaternion.identity);
					hit.transform.root.GetComponent<EnemyAI> ().healthdamage (1);
				} else if (hit.collider.tag == "Head") {
					if (isSniper) {
						hit.transform.root.GetComponent<EnemyAI> ().bulleteffect ();
						bulleteffect (hit.transform);
					} else {
						Instantiate (bloodeffect, hit.point, Quaternion.identity);
						hit.transform.root.GetComponent<EnemyAI> ().healthdamage (1);
					}
				}
			}
			return true;
		}
		return false;
	}

	public void playhidegunanim(){
		_animation.Play (hidegun.name);
	}

	public void playreloadgunanim(){
		_animation.Play (reloadgun.name);
		firetime = Time.time + reloadgun.length;
	}

	public void bulleteffect(Transform target){
		// Needs a FiringPosition somewhere under this gun.
		Transform pos = transform.GetComponentInChildren<FiringPosition>().transform;
		GameGUI.instance.hideallcanvas ();
		GameObject clone = Instantiate (bullet, pos.position, pos.rotation) as GameObject;
		HeadBullet head = clone.transform.GetComponent<HeadBullet> ();
		head.target = target;
		HeadBullet.isbulleteffect = true;
	}
}
