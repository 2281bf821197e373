/*
 * Drives one enemy through two phases: it patrols its waypoint loop until the player is within 7
 * units, then faces the player and either chases or stands and shoots. Barricade.SetAttributes
 * calls Reset to clear this state and then adjusts hits needed and fire interval. Die counts hits,
 * and on death it updates the global kill and score counters, the barricade's remaining count and
 * the player.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public GameObject[] positions;
	public float fireRate = 1.5f;
	public float speed = 1f;
	public int maxHit = 2;
	/// <summary>
	/// Index of the waypoint currently walked toward; it wraps to 0 past the last entry.
	/// </summary>
	private int index = 0;
	private Animation anim;
    private AudioSource source;
    public AudioClip fireAudio, slowFireAudio;
	public AnimationClip idle, walk, fire;
    public GameObject spark, bullet, Ragdoll;
	private bool firing = false;
	private float fireTime = 0f;
	private int hitCount = 0;
	private bool alert = false;
    private bool isLocked = false;
    public bool nearest = false;
    public Barricade barricade;
    bool calculation = false;

    public GameObject Target
    {
        get
        {
            return GameObject.FindWithTag("Player");
        }
    }

    public Transform FiringPosition
    {
        get
        {
            return GetComponentInChildren<FiringPosition>().transform;
        }
    }

    public bool IsAlert
    {
        get
        {
            return alert;
        }
    }

    public void Reset()
    {
        index = 0;
        firing = false;
        fireTime = 0f;
        hitCount = 0;
        alert = false;
        isLocked = false;
        nearest = false;
        calculation = false;
        GetComponent<UnityEngine.NavMeshAgent>().speed = 0.8f;
        GetComponent<UnityEngine.NavMeshAgent>().Resume();
    }

	public void Lock()
	{
		isLocked = true;
	}

	public void StartFiring()
	{
		firing = true;
	}

	public void StopFiring()
	{
		firing = false;
	}

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation>();
        source = GetComponent<AudioSource>();
        // Starts at the first waypoint facing the second, so positions needs at least two entries.
        GetComponent<UnityEngine.NavMeshAgent>().transform.position = positions[index].transform.position;
        GetComponent<UnityEngine.NavMeshAgent>().transform.LookAt(positions[index + 1].transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		if (ScreenManager.Started)
		{
			if (!alert)
			{
                if (Target)
                {
                    float distance = Vector3.Distance(transform.position, Target.transform.position);

                    // Seeing the player within 7 units flips the enemy into the alert phase, which
                    // it leaves only through UnAlert or Reset.
                    if (distance < 7f)
                    {
                        alert = true;
                        firing = true;
                    }
                }

				if (!anim.IsPlaying("Walk"))
					anim.Play("Walk");

				if (!isLocked)
                {
                    GetComponent<UnityEngine.NavMeshAgent>().SetDestination(positions[index].transform.position);
                }
				else
                {
                    GetComponent<UnityEngine.NavMeshAgent>().Stop();
                }

				float waypointDistance = Vector3.Distance(transform.position, positions[index].transform.position);

				// Within 1 unit counts as arrival, so with 3 waypoints the index runs 0, 1, 2, 0
				// and so on.
				if (waypointDistance < 1f)
				{
					index++;
                    if (index > positions.Length - 1)
                        index = 0;
				}
			}
			else
			{
                if (Target)
                {
                    transform.LookAt(Target.transform);
                    GetComponentInChildren<Gunable>().transform.LookAt(Target.transform.FindChild("ViewPoint"), Vector3.up);
                    float distance = Vector3.Distance(transform.position, Target.transform.position);

                    // Beyond 10 units it chases at speed 1, and under 7 it stops and shoots
                    // standing; between 7 and 10 it keeps whatever movement and animation it
                    // already had.
                    if (distance > 10f)
                    {
                        nearest = false;
                        GetComponent<UnityEngine.NavMeshAgent>().Resume();
                        GetComponent<UnityEngine.NavMeshAgent>().SetDestination(Target.transform.position);
                        GetComponent<UnityEngine.NavMeshAgent>().speed = 1f;
                        if (!anim.IsPlaying("WalkFire"))
                            anim.Play("WalkFire");
                    }
                    else if (distance < 7f)
                    {
                        nearest = true;
                        firing = true;
                        calculation = true;

                        // Slows the whole game to 0.8 while this enemy is close; calculation marks
                        // that the slowdown must be undone once the player is back past 10 units.
                        Variable.SlowGame(0.8f);

                        GetComponent<UnityEngine.NavMeshAgent>().Stop();
                        if (!anim.IsPlaying("StandingFire"))
                            anim.Play("StandingFire");
                    }

                    if (firing && !Player.Instance.headshotExecuted)
                    {
                        fireTime += Time.deltaTime;

                        // With fireRate 1.5 at 60 frames a second, a shot comes about every 90
                        // frames; the timer resets even when a lock blocks the shot.
                        if (fireTime > fireRate)
                        {
                            if (!isLocked)
                                Fire();

                            fireTime = 0f;
                        }
                    }

                    if(!Player.Instance.headshotExecuted)
                        StartFiring();

                    if (calculation)
                    {
                        if (distance > 10f)
                        {
                            Player.Instance.InvokeTimeScaleReset();
                            firing = false;
                            calculation = false;
                        }
                    }
                }
            }
        }
	}

	public void Fire()
	{
		Instantiate(spark, FiringPosition.position, FiringPosition.rotation);
		
		GameObject enemyBullet = (GameObject) Instantiate(bullet, FiringPosition.position, FiringPosition.rotation);
		enemyBullet.GetComponent<EnemyBullet>().Sender(gameObject);

		if (Player.Instance)
		{
            enemyBullet.transform.LookAt(nearest ? Player.Instance.GetComponentInChildren<Head>().transform : Player.Instance.transform.FindChild("ViewPoint"));
        }

        source.clip = fireAudio;
        source.Play();
	}

	public void Die(bool mustDie, bool showRagdoll)
	{
		// A forced kill adds 10 hits, which reaches any maxHit up to 10; otherwise each call adds
		// one, so maxHit 3 needs three calls.
		hitCount += mustDie ? 10 : 1;

		if (hitCount >= maxHit)
		{
            Player.Instance.DestroyUnwantedBullets();

            if (showRagdoll)
				Destroy(Instantiate(Ragdoll, transform.position, transform.rotation), 2f);

			GetComponent<Animation>()["Walk"].speed = 1f;

            UnAlert();

			// Deactivating rather than destroying lets Barricade.SetActive bring the enemy back,
			// which is why hitCount is zeroed below.
			gameObject.SetActive(false);
            Variable.Killed++;
            PlayerPrefs.SetInt("EnemiesKilled", PlayerPrefs.GetInt("EnemiesKilled") + 1);

            // Kill score goes to the counter of the current mode: 10 for a forced kill, 5
            // otherwise.
            if (Variable.StoryMode)
                Variable.StoryModeScore += mustDie ? 10 : 5;
            else
                Variable.EndlessModeScore += mustDie ? 10 : 5;

            barricade.Decrease();
			Player.Instance.Unlock();

            Player.Instance.InvokeTimeScaleResetOnEnemyDeath(0.5f);

            hitCount = 0;
		}
		else
		{
            // A hit that does not kill alerts the enemy at once, whatever its distance to the
            // player.
            Alert();
            firing = true;
		}
	}

	public void Alert()
	{
		alert = true;
	}

	public void UnAlert()
	{
		alert = false;
	}
}
