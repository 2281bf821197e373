using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts each round by choosing enemy count and difficulty for every barricade.
/// </summary>
public class GameLoop : MonoBehaviour {
    public Barricade[] barricades;
    private int difficulty = 0;

    // Use this for initialization
    void Start()
    {
        NextLoop();
    }

    public void NextLoop()
    {
        Variable.Loop++;
        int count = Variable.Loop;

        if (!Variable.StoryMode)
        {
            // In endless mode, rounds past 4 raise difficulty to Loop - 4 and pick a new count
            // from 1 to 4 (Random.Range upper bound excluded); e.g. Loop 5 gives difficulty 1.
            if (Variable.Loop > 4)
            {
                difficulty = Variable.Loop - 4;

                count = Random.Range(1, 5);
            }

            if (barricades.Length > 0)
            {
                for (int b = 0; b < barricades.Length; b++)
                {
                    Barricade bc = barricades[b];

                    // Set enemies attribute based on difficulty
                    bc.SetAttributes(difficulty);

                    // Set number of active enemies based on loop and difficulty
                    bc.SetActive(count);
                }
            }
        }
        else
        {
            if (Variable.Loop <= Variable.LastLoop)
            {
                if (barricades.Length > 0)
                {
                    // Story mode assumes at least 8 barricades; a shorter array throws here.
                    for (int b = 0; b < 8; b++)
                    {
                        Barricade bc = barricades[b];

                        // Set enemies attribute based on difficulty
                        bc.SetAttributes(difficulty);

                        // Set number of active enemies based on loop and difficulty
                        bc.SetActive(Variable.Loop);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when any single barricade is down to its last enemy.
    /// </summary>
    public bool IsLastEnemy()
    {
        if (barricades.Length > 0)
        {
            for (int i = 0; i < barricades.Length; i++)
            {
                Barricade bc = barricades[i];

                if (bc.IsLastEnemy())
                {
                    return true;
                }
            }
        }

        return false;
    }
}
