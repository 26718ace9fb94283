/*
 * Tracks an enemy's health and health bar, drops a coin and destroys the enemy when health reaches
 * zero, and reports each destruction to the scene's RoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy_Object : MonoBehaviour
{
    [SerializeField]
    public int damage;
    [SerializeField]
    public float health;
    public GameObject coin;
    public RoundManager roundManager;
    public Slider healthBar;

    void Start() {
        if(GameObject.Find("RoundManager")) {
            roundManager = GameObject.Find("RoundManager").GetComponent<RoundManager>();
        }
        // The starting health becomes the bar's maximum, so the bar begins full.
        healthBar.maxValue = health;
        healthBar.value = health;
    }

    public void gotDamage(float damageGot)
    {
        // Hits on an enemy already at or below zero are ignored, so the coin drops once.
        if (health > 0) {
            health -= damageGot;
            healthBar.value = health;
            if (health <= 0) {
                Instantiate(coin, transform.position, Quaternion.identity);
                Destroy(this.gameObject);
            }
        }
    }

    private void OnDestroy()
    {
       
        if (roundManager != null)
        {
            roundManager.EnemyDestroyed();
        } 
    }


}
