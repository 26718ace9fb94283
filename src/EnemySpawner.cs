/*
 * Spawns one enemy group at spawnPoint on a timer, gives each enemy the shared waypoints, and sets
 * spawned when done. Reset clears the counters for the next group.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;
    public float spawnoffset = 10.0f;
    public float spawnInterval = 3.0f; // spawn interval
    public int numEnemiesToSpawn = 0;
    public int numEnemiesSpawned = 0;

    public Transform spawnPoint;

    public Transform[] waypoints;
    public bool spawned;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Must run between groups, since Spawn does not zero numEnemiesSpawned.
    /// </summary>
    public void Reset()
    {
        numEnemiesToSpawn = 0;
        numEnemiesSpawned = 0;
        spawnInterval = 3;
        enemyPrefab = null;
        spawned = false;

    }

    public void Spawn(Enemy enemy)
    {
        numEnemiesToSpawn = enemy.numEnemies;
        enemyPrefab = enemy.prefab;
        Debug.Log("Start spawn [" + numEnemiesToSpawn + "] enemy (" + enemy.enemyName + ")");
        InvokeRepeating("SpawnEnemy", spawnoffset, spawnInterval);
    }

    void SpawnEnemy()
    {
        // The count is checked before spawning, so spawned turns true one interval after the last
        // enemy. With offset 10, interval 3 and 3 enemies, spawns land at 10, 13 and 16 seconds
        // and spawned is set at 19.
        if (numEnemiesSpawned >= numEnemiesToSpawn)
        {
            CancelInvoke("SpawnEnemy");
            spawned = true;
            return;
        }

        GameObject enemy = Instantiate(enemyPrefab, spawnPoint.position, Quaternion.identity);

        enemy.transform.parent = transform;
        enemy.GetComponent<Enemy_Movements>().SetWaypoints(waypoints);

        numEnemiesSpawned += 1;
    } 
}
