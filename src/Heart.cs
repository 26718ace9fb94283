/*
 * Damages the base when enemies come within range. Each frame it finds Enemy_Movements holders in
 * a sphere, destroys them, and subtracts their Enemy_Object damage from health. It then updates
 * the health bar and, on defeat, asks RoundManager to end the game.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    [SerializeField]
    public int health;
    public float range;

    [SerializeField]
    private Healthbar healthbar;

    [SerializeField]
    private RoundManager roundManager;

    void Update()
    {
        foreach (Collider collider in Physics.OverlapSphere(transform.position, range))
        {
            Enemy_Movements enemy = collider.GetComponent<Enemy_Movements>();
            if (enemy != null)
            {
                EnemyReachedGoal(enemy.gameObject);
            }
        }
    }

    public void EnemyReachedGoal(GameObject enemy)
    {
        int damage = enemy.GetComponent<Enemy_Object>().damage;
        Destroy(enemy);
        Debug.Log("Reduce [-" + damage + "]");
        health -= damage;

        if (healthbar != null)
        {
            healthbar.SetHealth(health);
        }

        // Only the hit that takes health to 0 starts EndGame; health is then clamped to 0.
        if (health <= 0)
        {
            // Example: at health 3, a hit of 5 leaves -2, and -2 + 5 = 3 > 0, so the game ends.
            // The next hit starts from 0, and 0 - 5 + 5 is not above 0, so the game does not end
            // twice.
            if (health + damage > 0)
            {
                StartCoroutine(roundManager.EndGame(false));
                Debug.Log("heart destroyed!");
            }
            health = 0;
        }
    }
}
