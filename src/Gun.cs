/*
 * Drives one weapon by playing its ready, fire, reload and hide clips on the object's Animation
 * and AudioSource, and tracks ammo against the chamber size. While the pointer is held, Update
 * tries a shot every fireRate seconds. In first-person mode it also reloads when empty and eases
 * the render-texture camera's field of view toward ZoomFOV or 60. fires counts shots since the
 * last Bolt or ReloadChamber, and ToBolt reports once it passes maxFires.
 */
using UnityEngine;

public class Gun : MonoBehaviour {
	public AnimationClip readyClip, fireClip, reloadClip, hideClip;
	public AudioClip readyAudio, fireAudio, reloadAudio, hideAudio;
	public float range, fireRate = 0.5f;
	public string gunName;
	public int chamber, ammo;
	public int maxFires = 1, fires;
	private float fireTime;
	private bool fire, zoom;
	public float ZoomFOV = 18.0f;

	void Update(){
		if (fire) {
			fireTime += Time.deltaTime;
			// Example: with fireRate 0.5 at 60 fps, a shot is tried about every 30 frames. The
			// timer restarts after each try, even when Fire declines to shoot.
			if(fireTime > fireRate){
				Fire(Time.timeScale);
				fireTime = 0.0f;
			}
		}
		if (Player.Instance && Player.Instance.mode == PlayerMode.FirstPersonController) {
			if (ammo <= 0) {
				Reload ();
			}
            if (zoom) {
                Camera cam = GetComponentInChildren<RenderTextureCamera>().GetComponent<Camera>();
                // Lerp by Time.deltaTime closes a fraction of the remaining gap each frame, so the
                // view approaches the target without a fixed duration.
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, ZoomFOV, Time.deltaTime);
            }
            else if (!zoom && GetComponentInChildren<RenderTextureCamera>()) {
                Camera cam = GetComponentInChildren<RenderTextureCamera>().GetComponent<Camera>();
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 60.0f, Time.deltaTime);
            }
        }
	}

	public void Fire(float pitch){
		// A shot is refused while a fire or reload clip is still playing, so the clip length also
		// limits the fire rate.
		if (ammo > 0 && !GetComponent<Animation>().IsPlaying (fireClip.name) && !GetComponent<Animation> ().IsPlaying (reloadClip.name)) {
			GetComponent<Animation> ().clip = fireClip;
			GetComponent<Animation> ().Play ();
			GetComponent<AudioSource> ().clip = fireAudio;
			GetComponent<AudioSource>().pitch = pitch;
			GetComponent<AudioSource> ().Play ();
			DecreaseAmmo ();
		}
	}

	public void DecreaseAmmo(){
		fires++;
		// With maxFires 1, the first shot sets fires to 1 and spends a round. A second shot makes
		// fires 2, spends nothing, and ToBolt turns true.
		if (fires <= maxFires) {
			ammo--;
			if (ammo < 0) {
				ammo = 0;
			}
		}
	}

	public bool ToBolt(){
		return fires > maxFires;
	}

	public void ReloadChamber(){
		ammo = chamber;
		fires = 0;
	}

	public void Bolt(){
		fires = 0;
	}

	public AudioClip ReadyAudio(){
		return readyAudio;
	}

	public AudioClip FireAudio(){
		return fireAudio;
	}

	public AudioClip ReloadAudio(){
		return reloadAudio;
	}

	public AudioClip HideAudio(){
		return hideAudio;
	}

	public void Reload(){
		if (!GetComponent<Animation>().IsPlaying (fireClip.name) && !GetComponent<Animation> ().IsPlaying (reloadClip.name)) {
			GetComponent<Animation> ().clip = reloadClip;
			GetComponent<Animation> ().Play ();
			GetComponent<AudioSource> ().clip = reloadAudio;
			GetComponent<AudioSource> ().Play ();
			// Ammo is refilled as the reload clip starts, and fires is left unchanged.
			ammo = chamber;
		}
	}

	public AnimationClip Ready(){
		if (!GetComponent<Animation> ().IsPlaying (readyClip.name)) {
			GetComponent<Animation> ().clip = readyClip;
			GetComponent<Animation> ().Play ();
			GetComponent<AudioSource> ().clip = readyAudio;
			GetComponent<AudioSource> ().Play ();
		}
		return readyClip;
	}

	public AnimationClip Hide(){
		if (!GetComponent<Animation> ().IsPlaying (hideClip.name)) {
			GetComponent<Animation>().clip = hideClip;
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().clip = hideAudio;
			GetComponent<AudioSource> ().Play();
		}
		return hideClip;
	}

	public void OnPointerDown(){
		fire = true;
	}

	public void OnPointerUp(){
		// Clearing fireTime means the next press waits a full fireRate before its first shot.
		fire = false;
		fireTime = 0.0f;
	}

    public void ZoomIn() {
        zoom = true;
    }

    public void ZoomOut() {
        zoom = false;
    }

    public void ToggleCamera() {
        zoom = !zoom;
    }
}
