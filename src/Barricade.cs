/*
 * Manages one group of enemy objects: SetActive enables the first N and records that count, each
 * Decrease lowers it with a floor of zero, and IsLastEnemy is true at exactly one.
 */
using UnityEngine;

public class Barricade : MonoBehaviour {
	public GameObject[] enemies;
	private int actives = 1; public bool active = false;

	public void DeactivateAll()
	{
        if (enemies.Length > 0)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].SetActive(false);
            }
        }
	}

	public void SetActive(int numEnemies)
	{
        DeactivateAll();

        // Requests above the array size are clamped, so asking for 6 with 4 enemies activates all
        // 4 and sets the count to 4.
        if (numEnemies > enemies.Length)
        {
            numEnemies = enemies.Length;
        }

        actives = numEnemies;

        for (int i = 0; i < numEnemies; i++)
        {
            enemies[i].SetActive(true);
        }
	}
	
	public void Decrease()
	{
        actives--;

        if (actives <= 0)
		{
            actives = 0;
        }
	}

    public bool IsLastEnemy()
    {
        return actives == 1;
    }

    public void SetAttributes(int difficulty)
    {
        for (int n = 0; n < enemies.Length; n++)
        {
            GameObject enemy = enemies[n];
            enemy.GetComponent<Enemy>().Reset();

            // Enemy.Reset leaves maxHit and fireRate alone, so these changes build up across
            // calls: maxHit 2 with difficulty 1 becomes 3, then 4, then stays; fireRate drops 0.1
            // per call until it is 0.3 or below.
            enemy.GetComponent<Enemy>().maxHit += enemy.GetComponent<Enemy>().maxHit < 4 ? difficulty : 0;
            enemy.GetComponent<Enemy>().fireRate -= (enemy.GetComponent<Enemy>().fireRate > 0.3f ? 0.1f : 0f);
        }
    }
}
