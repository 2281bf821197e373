using UnityEngine;
using CnControls;

/// <summary>
/// The player: walks between cover positions in third person, aims and fires in first person, and
/// ends the wave or the game.
/// </summary>
public class Player : MonoBehaviour {

	public static Player Instance;
	public PlayerMode mode = PlayerMode.ThirdPersonController;

	[Header ("Third Person")]
	public Transform[] positions;
	public int positionIndex;
	public float speed = 3f;
	public GameObject thirdPersonCamera;
	public GameObject joystick;
	public GameObject autofireButton;
	public GameObject Crosshairtps;

	[Header ("First Person")]
	public GameObject firstPersonCamera;
	public Gun[] guns;
	public float lookSpeed = 30f;
	public float aimSpeed = 90f;
	public Behaviour motionBlur;

	[Header ("Messages")]
	public GameObject waveCompletedMessage;
	public GameObject failedMessage;
	public GameObject passedMessage;

	[HideInInspector] public bool CanFire;
	[HideInInspector] public bool headLocked;
	[HideInInspector] public bool headshotExecuted;
	public float health = 1f;
	int currentGun;
	int crossedIndex;
	Enemy lockedEnemy;
	Gun heldGun;
	int heldAmmo;

	void Awake () {
		Instance = this;
	}

	void Update () {
		if (mode == PlayerMode.ThirdPersonController) {
			if (positions.Length > 0) {
				transform.position = Vector3.MoveTowards (transform.position, positions [positionIndex].position, speed * Time.deltaTime);
			}
		} else {
			Transform view = firstPersonCamera.transform;
			Vector3 angles = view.eulerAngles;
			float turn = Variable.Sensitivity * lookSpeed * Time.deltaTime;
			view.eulerAngles = new Vector3 (angles.x - CnInputManager.GetAxis ("Vertical") * turn, angles.y + CnInputManager.GetAxis ("Horizontal") * turn, 0);
			if (Variable.AutoAim && lockedEnemy) {
				Helper.SmoothLookAt (view, headLocked ? lockedEnemy.transform.FindChild ("Head") : lockedEnemy.transform, true, true, true, aimSpeed);
			}
			if (CanFire) {
				FireFirstPerson ();
			}
		}
	}

	/// <summary>
	/// A bullet that the held gun spent this frame is a shot, as a tapped one is.
	/// </summary>
	void LateUpdate () {
		if (heldGun) {
			if (heldGun.ammo < heldAmmo) {
				Shoot (heldGun);
			}
			heldAmmo = heldGun.ammo;
		}
	}

	public Gun GetCurrentGun() {
		return guns [currentGun];
	}

	public void NextGun() {
		GetCurrentGun ().Hide ();
		currentGun = (currentGun + 1) % guns.Length;
		GetCurrentGun ().Ready ();
	}

	/// <summary>
	/// Each cover point reached for the first time counts as a barricade crossed.
	/// </summary>
	public void NextPosition() {
		if (positionIndex < positions.Length - 1) {
			positionIndex++;
			if (positionIndex > crossedIndex) {
				crossedIndex = positionIndex;
				PlayerPrefs.SetInt ("BarricadesCrossed", PlayerPrefs.GetInt ("BarricadesCrossed") + 1);
			}
		}
	}

	public void PreviousPosition() {
		if (positionIndex > 0) {
			positionIndex--;
		}
	}

	public void Play(string clip, float fade) {
		GetComponent<Animation> ().Play (clip);
	}

	/// <summary>
	/// Locks the nearest enemy and goes to first person aimed at it; while CanFire holds, Update
	/// keeps firing until Unlock.
	/// </summary>
	public void LockThirdPerson() {
		Enemy nearest = null;
		foreach (Enemy enemy in FindObjectsOfType<Enemy> ()) {
			if (!nearest || Vector3.Distance (transform.position, enemy.transform.position) < Vector3.Distance (transform.position, nearest.transform.position)) {
				nearest = enemy;
			}
		}
		if (!nearest) {
			return;
		}
		lockedEnemy = nearest;
		nearest.Lock ();
		joystick.SetActive (false);
		autofireButton.SetActive (false);
		Crosshairtps.SetActive (false);
		setfps ();
		firstPersonCamera.transform.LookAt (headLocked ? nearest.transform.FindChild ("Head") : nearest.transform);
	}

	public void Unlock() {
		if (lockedEnemy) {
			lockedEnemy = null;
			CanFire = false;
			Hide ();
		}
		if (FindObjectsOfType<Enemy> ().Length == 0) {
			if (mode == PlayerMode.FirstPersonController) {
				Hide ();
			}
			if (Variable.StoryMode && Variable.Loop >= Variable.LastLoop) {
				passedMessage.SetActive (true);
			} else {
				waveCompletedMessage.SetActive (true);
			}
		}
	}

	public void setfps() {
		mode = PlayerMode.FirstPersonController;
		thirdPersonCamera.SetActive (false);
		firstPersonCamera.SetActive (true);
		GetCurrentGun ().Ready ();
		GetCurrentGun ().ZoomIn ();
	}

	public void Hide() {
		GetCurrentGun ().Hide ();
		GetCurrentGun ().ZoomOut ();
		firstPersonCamera.SetActive (false);
		thirdPersonCamera.SetActive (true);
		joystick.SetActive (true);
		autofireButton.SetActive (true);
		Crosshairtps.SetActive (true);
		mode = PlayerMode.ThirdPersonController;
	}

	/// <summary>
	/// A shot that spends a bullet casts a ray from the main camera; a head hit kills at once and
	/// holds the enemies' fire until the time scale is reset.
	/// </summary>
	public void FireFirstPerson() {
		Gun gun = GetCurrentGun ();
		if (gun.ToBolt ()) {
			gun.Bolt ();
		}
		int ammo = gun.ammo;
		gun.Fire (Time.timeScale);
		if (gun.ammo < ammo) {
			Shoot (gun);
		}
		if (gun == heldGun) {
			heldAmmo = gun.ammo;
		}
	}

	void Shoot(Gun gun) {
		Transform view = Camera.main.transform;
		RaycastHit hit;
		if (Physics.Raycast (view.position, view.forward, out hit, gun.range)) {
			Enemy enemy = hit.transform.root.GetComponent<Enemy> ();
			if (enemy) {
				bool head = hit.collider.tag == "Head";
				headshotExecuted |= head;
				enemy.Die (head, true);
			}
		}
	}

	public void OnPointerDown() {
		heldGun = GetCurrentGun ();
		heldAmmo = heldGun.ammo;
		heldGun.OnPointerDown ();
	}

	public void OnPointerUp() {
		(heldGun ? heldGun : GetCurrentGun ()).OnPointerUp ();
		heldGun = null;
	}

	public void DecreaseHealth(float amount) {
		if (health <= 0) {
			return;
		}
		health -= amount;
		if (health <= 0) {
			health = 0;
			PlayerPrefs.SetInt ("Dead", 1);
			failedMessage.SetActive (true);
		}
	}

	public void DestroyUnwantedBullets() {
		foreach (EnemyBullet bullet in FindObjectsOfType<EnemyBullet> ()) {
			Destroy (bullet.gameObject);
		}
	}

	public void InvokeTimeScaleReset() {
		InvokeTimeScaleResetOnEnemyDeath (1f);
	}

	public void InvokeTimeScaleResetOnEnemyDeath(float delay) {
		Invoke ("TimeScaleReset", delay);
	}

	void TimeScaleReset() {
		headshotExecuted = false;
		Variable.SlowGame (1f);
	}

	public void InvokeDisableMotionBlur() {
		Invoke ("DisableMotionBlur", 0.5f);
	}

	void DisableMotionBlur() {
		if (motionBlur) {
			motionBlur.enabled = false;
		}
	}

	/// <summary>
	/// Fires the Mygun the player holds (the Z key).
	/// </summary>
	public void shootrun() {
		Mygun gun = GetComponentInChildren<Mygun> ();
		if (gun) {
			gun.shoot ();
		}
	}
}
