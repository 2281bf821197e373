/*
 * Restores the soldier's health when the player enters the trigger, then hides the pack.
 */
using UnityEngine;

public class HealthPackets : MonoBehaviour {

	public Soldier soldier;
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.transform.tag=="Player")
		{
			soldier.resethealth();
			gameObject.SetActive(false);
		}
	}
}
