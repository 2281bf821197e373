/*
 * Flies a bullet toward its target. On arrival it swaps cameras and deals 3 damage to the EnemyAI
 * on the target's root; three seconds later it clears the static isbulleteffect flag, shows the
 * HUD again and destroys itself.
 */
using UnityEngine;

public class HeadBullet : MonoBehaviour {
	public Transform  target;
	public float speed;
	public static bool isbulleteffect=false;
	public GameObject linerender;
	public GameObject closecamera;
	public GameObject farcamera;
	// Use this for initialization
	void Start () {
		isbulleteffect=false;
	}
	
	// Update is called once per frame
	
	void Update () {
		if(target)
		{
			transform.position=Vector3.MoveTowards(transform.position,target.position,speed*Time.deltaTime);
			if(Vector3.Distance(transform.position,target.position)<1f)
			{
				linerender.SetActive(false);
				closecamera.SetActive(false);
				farcamera.SetActive(true);
				target.root.GetComponent<EnemyAI>().healthdamage(3);
				// Clearing target stops movement and makes the hit land only once.
				target=null;
				Invoke("disablebulleteffect",3f);
			}
			
		}
		
		
	}
	void disablebulleteffect()
	{
		isbulleteffect=false;
		GameGUI.instance.showallcanvas();
		Destroy(gameObject);
	}
}
