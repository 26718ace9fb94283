/*
 * Holds the enemy groups of one round and sums their numEnemies into the count RoundManager uses
 * to tell when the round is over.
 */
using System.Collections.Generic;
using UnityEngine;

public class Round : MonoBehaviour
{
    [SerializeField]
    public List<Enemy> enemies;

    [SerializeField]
    public int totalNumEnemies
    {
        get
        {
            // An empty enemies list gives a total of 0.
            int total = 0;
            foreach (Enemy enemy in enemies)
            {
                total += enemy.numEnemies;
            }
            return total;
        }
    }
}
