using UnityEngine;

/// <summary>
/// The newer flow's player health; reports it to the HUD as a 0..1 fraction, and the HUD ends the
/// game at zero.
/// </summary>
public class Soldier : MonoBehaviour {

	public float health = 10f;
	float maxhealth;

	void Awake () {
		maxhealth = health;
	}

	public void healthdamage(float damage)
	{
		if (health <= 0) {
			return;
		}
		health = Mathf.Clamp (health - damage, 0f, maxhealth);
		GameGUI.instance.playerhealthcount (health / maxhealth);
	}

	public void resethealth()
	{
		health = maxhealth;
		GameGUI.instance.playerhealthcount (1f);
	}
}
