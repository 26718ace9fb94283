/*
 * Explodes on any collision except with a bullet-tagged object. It damages every Enemy_Movements
 * holder within range through its Enemy_Object, then removes itself and leaves the effect for one
 * second.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour
{
    public GameObject explosionEffectPrefab;
    public int damage;
    public float range;

    void OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.CompareTag("bullet"))
        {
            Debug.Log("hit other bullet!");
        }
        else
        {
            GameObject explosionEffect = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);
            explosionEffect.SetActive(true);

            foreach (Collider collider in Physics.OverlapSphere(transform.position, range))
            {
                // Having an Enemy_Movements component is what marks a collider as an enemy here.
                Enemy_Movements enemy = collider.GetComponent<Enemy_Movements>();
                if (enemy != null)
                {
                    enemy.GetComponent<Enemy_Object>().gotDamage(damage);
                }

            }

            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so scheduling the effect's removal
            // after destroying this object still runs.
            Destroy(explosionEffect, 1f);
        }
    }
}
