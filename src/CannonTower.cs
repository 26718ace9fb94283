/*
 * Tracks enemies entering its trigger and lobs a cannonball at the first of them every fireRate
 * seconds. Update purges destroyed entries and leads a moving target along its forward vector,
 * storing the aim point in targetPosition. Shoot reads that field, picks a launch speed from the
 * squared distance, and adds an upward impulse so the ball arcs. SetTargetPosition can overwrite
 * the aim point, but Update replaces it before each shot.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;

public class CannonTower : MonoBehaviour
{
    public GameObject cannonBallPrefab;
    public Transform cannonMuzzle;
    public Vector3 targetPosition;
    public float fireRate = 3f;
    public float fireForce = 10f;
    public float fireCountdown;
    public float cannonSpeed = 10f;
    public List<GameObject> enemies;
    public float coefficient_of_estimation = 2f;


    // Start is called before the first frame update
    void Start()
    {
        // Starting the countdown at fireRate lets the first enemy be shot immediately.
        fireCountdown = fireRate;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("enemy"))
        {
            enemies.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (enemies.Contains(other.gameObject))
        {
            enemies.Remove(other.gameObject);
        }
    }

    void Update()
    {
        // A copy is enumerated so destroyed entries can be removed from the live list.
        foreach (GameObject enemy in enemies.ToList())
        {
            if (enemy == null)
            {
                enemies.Remove(enemy);
            }
        }

        if (enemies.Count != 0)
        {
            // The countdown counts up and is not reset when the list empties, so leftover time
            // carries over to the next enemy.
            fireCountdown += Time.deltaTime;
            GameObject target = enemies[0];

            if (fireCountdown >= fireRate)
            {
                targetPosition = target.transform.position;
                // Lead is taken along the enemy's facing direction, not a measured velocity.
                Vector3 direction = target.transform.forward;

                Enemy_Movements targetMovement = target.GetComponent<Enemy_Movements>();
                if (targetMovement.isMoving == true)
                {
                    // Enemies faster than speed 4 get a lead of speed plus 8 units, and slower
                    // ones get speed times the coefficient. With the default coefficient of 2,
                    // speed 3 leads 6 units and speed 5 leads 13.
                    if (targetMovement.speed > 4)
                    {
                        targetPosition = targetPosition + direction * (targetMovement.speed + 8);
                    }
                    else
                    {
                        targetPosition = targetPosition + direction * (targetMovement.speed * coefficient_of_estimation);
                    }
                }
                Shoot();
                fireCountdown = 0f;
            }
        }
    }

    private void Shoot()
    {
        GameObject cannonBullet = Instantiate(cannonBallPrefab, cannonMuzzle.position, Quaternion.identity);
        // Without a Rigidbody the ball is spawned but never launched.
        Rigidbody rb = cannonBullet.GetComponent<Rigidbody>();

        if (rb != null)
        {
            Vector3 direction = targetPosition - cannonMuzzle.position;
            // The bands are squared lengths: under 25 means under 5 units, and 155 and above means
            // about 12.4 units or more.
            float squaredDistance = direction.sqrMagnitude;
            if (squaredDistance < 25f)
            {
                // Every branch overwrites cannonSpeed, so its inspector value is not what launches
                // a shot.
                cannonSpeed = 2f;
            }
            else if (squaredDistance >= 25f && squaredDistance < 45f)
            {
                cannonSpeed = 3f;
            }
            else if (squaredDistance >= 45f && squaredDistance < 85f)
            {
                cannonSpeed = 4f;
            }
            else if (squaredDistance >= 85f && squaredDistance < 115f)
            {
                cannonSpeed = 5f;
            }
            else if (squaredDistance >= 115f && squaredDistance < 155f)
            {
                cannonSpeed = 6f;
            }
            else
            {
                cannonSpeed = 7f;
            }

            // Velocity is set along the straight line to the target, and the impulse then adds
            // fireForce divided by mass to vertical speed. Nearer targets therefore get slower
            // shots; for example, a target 6 units away gives a squared distance of 36 and a speed
            // of 3.
            rb.velocity = direction.normalized * cannonSpeed;

            rb.AddForce(Vector3.up * fireForce, ForceMode.Impulse);
        }
    }

    public void SetTargetPosition(Vector3 position)
    {
        targetPosition = position;
    }
}
