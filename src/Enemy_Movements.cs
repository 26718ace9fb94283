/*
 * Moves an enemy along its waypoints by steering toward the current one and stepping forward, and
 * deactivates it after the last one. SlowDown and SpeedBack adjust its speed.
 */
using UnityEngine;

public class Enemy_Movements : MonoBehaviour
{
    public float speed = 5f;
    public float stoppingDistance = 1f;
    public bool isMoving = true;
    public Transform[] path;
    int currentWaypointIndex;

    private float originalSpeed;

    void Start()
    {
        currentWaypointIndex = 0;
        originalSpeed = speed;
    }

    public void SetWaypoints(Transform[] newWaypoints)
    {
        path = newWaypoints;
        currentWaypointIndex = 0;
    }

    void Update()
    {
        if (path.Length > 0) {
            isMoving = true;
            Vector3 direction = (path[currentWaypointIndex].position - transform.position).normalized;
            Quaternion rot = Quaternion.LookRotation(direction, Vector3.up);
            // Turning is capped at 180 degrees per second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 180 * Time.deltaTime);

            if (Vector3.Distance(transform.position, path[currentWaypointIndex].position) <= stoppingDistance)
            {
                // Wrapping back to 0 marks the end of the path. With 3 waypoints, reaching index 2
                // gives (2+1)%3 = 0, and the enemy is deactivated.
                currentWaypointIndex = (currentWaypointIndex + 1) % path.Length;
                if (currentWaypointIndex == 0) {
                    this.gameObject.SetActive(false);
                }
            }

            transform.position += transform.forward * speed * Time.deltaTime;
        } else {
            isMoving = false;
        }
    }

    public void SlowDown(float factor)
    {
        // Always based on the speed captured in Start, so slows do not stack. An originalSpeed of
        // 5 and a factor of 0.3 give 3.5; a factor of 1 or more is held at 0.1.
        float newSpeed = originalSpeed * (1f - factor);
        speed = Mathf.Max(newSpeed, 0.1f);
    }

    public void SpeedBack()
    {

        speed = originalSpeed;
    }

}
