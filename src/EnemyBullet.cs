using UnityEngine;

/// <summary>
/// Enemy shot that drives slow motion as it nears the player and restores normal speed once it has
/// passed.
/// </summary>
public class EnemyBullet : MonoBehaviour {
    private AudioSource audi;
    public AudioClip missAudio, hitAudio;
	bool played = false, calculation = false;
    GameObject sender;

    public void Sender(GameObject sender)
    {
        this.sender = sender;
    }

    public GameObject GetSender()
    {
        return sender;
    }

	// Use this for initialization
	void Start () {
		audi = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (ScreenManager.Started)
		{
			if (gameObject && Player.Instance)
			{
				float distance = Vector3.Distance(transform.position, Player.Instance.transform.position);
				
				if (distance < 15f)
				{
					// Lerps timeScale toward 0.8 within 15 units and toward 0.6 within 5, so the
					// game slows gradually as the bullet closes in.
					Variable.SlowGame(Mathf.Lerp(Time.timeScale, 0.8f, Time.deltaTime));
				}
				
				if (distance < 5f)
				{
					Variable.SlowGame(Mathf.Lerp(Time.timeScale, 0.6f, Time.deltaTime));
					calculation = true;
				}
				
				if (calculation)
				{
					// Only after entering 5 units and moving back out past them is the bullet
					// treated as a miss; played keeps this from running twice.
					if (distance > 5f && !played)
					{
						played = true;
						Variable.SlowGame(1f);
						if (Player.Instance)
							Player.Instance.InvokeDisableMotionBlur();
                        Destroy(gameObject, 0.5f);
                    }
                }
			}		
		}
	}

    void OnCollisionEnter(Collision surface)
    {
        if(Player.Instance)
        {
            if (surface.collider.transform.root.tag == "Player" || surface.collider.transform.root.tag == "FPS")
            {
                Player.Instance.DecreaseHealth(0.05f);

                audi.clip = hitAudio;
                audi.Play();
                played = true;
            }
        }

        // Destruction waits for the hit clip to finish even when nothing was hit, so hitAudio must
        // be assigned.
        Destroy(gameObject, hitAudio.length);
    }
}
