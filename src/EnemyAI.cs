/*
 * Runs one enemy as a state machine over AIState. Update steps the current state each frame, and a
 * NavMeshAgent steers the enemy toward waypoints, the player or a remembered point. Idle, Patrol
 * and Investigate also check whether the player is in sight, which moves the enemy to Alert. Alert
 * and Attack cast a ray ahead to choose between Attack and Investigate, and a timer returns idle
 * or investigating enemies to patrol. Damage arrives through healthdamage, which either alerts the
 * enemy or kills it; death reports to GameGUI, spawns a ragdoll and deactivates the object.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
	public enum AIState{Idle,Patrol,Investigate,Alert,Attack,Death};
	public Transform player;
	public AIState actualAIstate;
	private Animation _animation;
	private NavMeshAgent agent;
	public LayerMask castlayer;
	[Header("Idle Setting")]
	public AnimationClip idleanim;

	[Header("Patrolling Setting")]
	public Transform[] waypoints;
	private int waypointindex;
	private Transform currentwayppoint;
	public float patrollingspeed=1f;
	public AnimationClip patrolanim;

	private Vector3 investigationpoint;
	[Header("Alert Setting")]
	public AnimationClip alertanim;

	[Header("Investigate Setting")]
	[Range(10f, 90f)]
	public float lookAngle = 90;
	public float lookdistance = 30;
	public Transform eyesandears;
	public AnimationClip runanim;
	public float runspeed=3f;
	public float forgettime=40f;

	[Header("Attack Setting")]
	public float firerate=1f;
	private float firetime;
	public GameObject muzzle;
	private AudioSource _audiosource;
	public AudioClip firesound;
	public AnimationClip fireanim;

	[Header("Death Setting")]
	[Range(1, 5)]
	public int health=2;
	[Range(1f, 3f)]
	public float damagetoplayer=2f;
	private bool isdead;
	public GameObject Ragdoll;


	[Header("Other Setting")]
	public Transform head;
	public Transform body;


	// Use this for initialization
	void Start () {
		// Leaves the enemy at the scene root.
		transform.parent=null;
		_animation=GetComponent<Animation>();
		agent=GetComponent<NavMeshAgent>();
		_audiosource=GetComponent<AudioSource>();	
		// A Volume preference of 1 means sound on; any other value, including a missing key, mutes
		// this enemy.
		if(PlayerPrefs.GetInt("Volume")==1)
		{
			_audiosource.volume=1;
		}
		else{
			_audiosource.volume=0;
		}

		
		initializewaypoints();
	}
	
	// Update is called once per frame
	void Update () {
		switch(actualAIstate)
		{
		case AIState.Idle:
			idle();
			checkplayervisibility();
			break;
		case AIState.Patrol:
			patrolling();
			checkplayervisibility();
			break;
		case AIState.Alert:
			alertplayer();
			break;
		case AIState.Investigate:
			investigatelocation();
			checkplayervisibility();
			break;
		case AIState.Attack:
			attack();
			break;
		// Death is a terminal state with no per-frame work; only resetenemy or bulleteffect
		// callers change the state from here.
		case AIState.Death:
			
			break;
		}
	}
	void idle()
	{
		if(agent.speed>0)
		{
			agent.speed=0;
		}
		_animation.Play(idleanim.name);
		
	}
	void initializewaypoints()
	{
		waypointindex=0;
		// With no waypoints the enemy targets its own position. Patrolling then reaches that point
		// at once and drops to Idle.
		if(waypoints.Length>0)
		{
			currentwayppoint=waypoints[waypointindex];
		}
		else{
			currentwayppoint=transform;
		}

		if(actualAIstate==AIState.Patrol)
		{
			agent.destination=currentwayppoint.position;
			agent.speed=patrollingspeed;
		}
	}
	void patrolling()
	{

		
	    // Being within 1.5 units counts as arrival. With one waypoint or none, patrol ends in
	    // Idle; otherwise the index wraps, so with 3 waypoints index 2 goes to 0.
	    if(Vector3.Distance(transform.position,currentwayppoint.position)<1.5f)
		{
			if(waypoints.Length<=1)
			{
				actualAIstate=AIState.Idle;
			}
			else
			{

				waypointindex++;
				if(waypointindex>=waypoints.Length)
				{
					waypointindex=0;
				}
				currentwayppoint=waypoints[waypointindex];
				agent.destination=currentwayppoint.position;
				agent.speed=patrollingspeed;	
			}
		}
		_animation.Play(patrolanim.name);
		
	}
	void alertplayer()
	{
		agent.Stop();
		agent.speed=0;
		_animation.Play(alertanim.name);
		transform.LookAt(player);
		// Keeps only the yaw, so the enemy turns without tilting toward a higher or lower player.
		transform.eulerAngles=new Vector3(0,transform.eulerAngles.y,0);
		RaycastHit rch;
		// The ray starts 0.4 units below eyesandears, as in the other casts. Hitting anything
		// other than the player, or nothing within lookdistance, sends the enemy to investigate.
		Ray ray=new Ray(eyesandears.transform.position-Vector3.up*0.4f,transform.forward);
		if(Physics.Raycast(ray,out rch,lookdistance,castlayer))
		{
			if(rch.transform.tag=="Player")
			{
				actualAIstate=AIState.Attack;
			}
			else{
				actualAIstate=AIState.Investigate;
			}
		}
		else
		{
			actualAIstate=AIState.Investigate;
		}
		
	}
	public void alertonHit()
	{
		
		// A hit only alerts an enemy that is idle or patrolling; enemies in other states keep
		// their course.
		if(actualAIstate==AIState.Idle||actualAIstate==AIState.Patrol)
		{
			actualAIstate=AIState.Alert;
		}
	}
	void checkplayervisibility()
	{
		if (Vector3.Distance(transform.position, player.position) < lookdistance) {
			Vector3 direction = player.position - eyesandears.transform.position;
			// lookAngle is measured to either side of forward, so 90 gives a 180-degree field,
			// matching the two gizmo rays.
			float angle = Vector3.Angle (direction, transform.forward);
			if (angle < lookAngle) {
				RaycastHit rch;
				Ray ray=new Ray(eyesandears.transform.position-Vector3.up*0.4f,direction);
				// Only an unobstructed ray counts; castlayer decides what can block the view.
				if (Physics.Raycast (ray, out rch, lookdistance,castlayer)) {
					if (rch.transform.tag == "Player") {
						actualAIstate=AIState.Alert;
					}
				}
			}
		}				
	}
	void investigatelocation()
	{
		// The agent's speed doubles as an entry flag. Idle and Alert set it to 0 and Patrol sets
		// it to patrollingspeed, so as long as those stay below runspeed, each new entry into
		// Investigate takes a fresh fix on the player and restarts the forget timer. Later frames
		// keep the stored point.
		if(agent.speed<runspeed)
		{
			investigationpoint=player.position;
			agent.destination=investigationpoint;
			agent.Resume();
			agent.speed=runspeed;
			if(IsInvoking("forgetplayer"))
			{
				CancelInvoke("forgetplayer");
			}
			Invoke("forgetplayer",forgettime);
		}
		// Within 2 units of the stored point the enemy gives up and idles until it sees the player
		// or forgetplayer runs.
		if(Vector3.Distance(transform.position,investigationpoint)<2f)
		{
			actualAIstate=AIState.Idle;
		}
		else
		{
			_animation.Play(runanim.name);
		}
		
	}
	void forgetplayer()
	{
		// Patrol resumes toward the waypoint the enemy was last heading to, since waypointindex is
		// kept.
		if(actualAIstate==AIState.Idle||actualAIstate==AIState.Investigate)
		{
			actualAIstate=AIState.Patrol;
			if(waypoints.Length>0)
			{
				currentwayppoint=waypoints[waypointindex];
			}
			else{
				currentwayppoint=transform;
			}
			agent.destination=currentwayppoint.position;
			agent.speed=patrollingspeed;	
		}		
	}
	void attack()
	{
		if(Vector3.Distance(transform.position,player.position)<lookdistance)
		{
			// firetime limits the rate of fire: with firerate 1, a shot at time 10 allows the next
			// one after 11. No shots are fired while HeadBullet.isbulleteffect is set.
			if(Time.time>firetime&&!HeadBullet.isbulleteffect)
			{
				_animation.Play(fireanim.name);
				firetime=Time.time+firerate;
				showmuzzle();
				transform.LookAt(player);
				transform.eulerAngles=new Vector3(0,transform.eulerAngles.y,0);
				RaycastHit rch;
				Ray ray=new Ray(eyesandears.transform.position-Vector3.up*0.4f,transform.forward);
				if(Physics.Raycast(ray,out rch,lookdistance,castlayer))
				{
					if(rch.transform.tag=="Player")
					{
						// Damage is dealt by this ray, not by a projectile.
						GameGUI.instance.showhitscreen();
						rch.transform.GetComponent<Soldier>().healthdamage(damagetoplayer);
					}
					else{
						print("attack "+rch.transform.name);
						actualAIstate=AIState.Investigate;
					}
				}
				else
				{
					actualAIstate=AIState.Investigate;
				}
				_audiosource.PlayOneShot(firesound);
			}

		}
		else
		{
			// A player beyond lookdistance is chased instead of shot.
			actualAIstate=AIState.Investigate;
		}
	}
	void showmuzzle()
	{
		// Turning the object off and then on restarts the muzzle object even if it was still
		// active.
		muzzle.SetActive(false);
		muzzle.SetActive(true);
	}
	public void healthdamage(int damage)
	{
		health-=damage;
		// With the default health of 2, one HeadBullet hit of 3 damage kills. A hit that leaves
		// health above 0 alerts the enemy instead.
		if(health<=0)
		{
			die();
		}
		else
		{
			alertonHit();
		}
	}
	public void die()
	{
		// isdead ensures repeated calls count the kill only once.
		if(!isdead)
		{
			actualAIstate=AIState.Death;
			isdead=true;
			GameGUI.instance.enemycount();
			agent.Stop();
			// The ragdoll spawns at the enemy's pose and is destroyed after 4 seconds.
			Destroy(Instantiate(Ragdoll,transform.position,transform.rotation),4f);
			gameObject.SetActive(false);
		}
	}
	public void bulleteffect()
	{
		// Freezes the enemy in the Death state without setting isdead.
		actualAIstate=AIState.Death;
		agent.Stop();
		agent.speed=0;
		
	}
	public void resetenemy()
	{
		actualAIstate=AIState.Patrol;
		// Health becomes 3 regardless of the inspector value.
		health=3;
		isdead=false;
	}
	void OnDrawGizmos(){
		Gizmos.color = Color.white;
		
		Quaternion leftRayRotation = Quaternion.AngleAxis (-lookAngle, Vector3.up);
		Quaternion rightRayRotation = Quaternion.AngleAxis (lookAngle, Vector3.up);
		Vector3 leftRayDirection = leftRayRotation * transform.forward;
		Vector3 rightRayDirection = rightRayRotation * transform.forward;
		Gizmos.DrawRay (eyesandears.position, leftRayDirection * lookdistance);
		Gizmos.DrawRay (eyesandears.position, rightRayDirection * lookdistance);
	}
}
