/*
 * A projectile homes on its target each frame and, on touching an enemy-tagged collider, deals
 * damage, slows the enemy if it has Enemy_Movements, and destroys itself.
 */
using UnityEngine;

public class Bullet2 : MonoBehaviour
{
    public float fireSpeed;
    public GameObject target;
    public int damage;
    public float slowFactor;
    /// <summary>
    /// Aims 1.5 units above the target's pivot.
    /// </summary>
    private Vector3 offset = new Vector3(0, 1.5f,0);

    void Update()
    {
        // The bullet removes itself once its target is gone or the target's health has dropped to
        // zero or below.
        if (target != null && target.GetComponent<Enemy_Object>().health > 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position + offset, fireSpeed * Time.deltaTime);
        }
        else Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "enemy")
        {

            other.GetComponent<Enemy_Object>().gotDamage(damage);
            Enemy_Movements enemy = other.GetComponent<Enemy_Movements>();
            if (enemy != null)
            {
                enemy.SlowDown(slowFactor);
                Debug.Log("Enemy slowed down by factor: " + slowFactor);
            }

            Destroy(gameObject);
        }
    }
}
