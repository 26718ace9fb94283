/*
 * Tracks enemies inside its trigger and fires an arrow at the first one on a fixed cadence.
 * Trigger enter fills the enemies list, and trigger exit trims it. A per-frame purge also drops
 * destroyed entries. Update picks enemies[0] as the target, and Fire hands it to the spawned
 * projectile, which carries either a Bullet2 or an Archer component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArcherTower : MonoBehaviour
{
    public GameObject archerPrefab;
    public GameObject target;
    private float timer;
    public float timeBetweenFiring;
    public GameObject fireSpot;
    public List<GameObject> enemies;

    // Start is called before the first frame update
    void Start()
    {
        // Starting the timer full lets the first enemy in range be shot on the first frame it is
        // present.
        timer = timeBetweenFiring;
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

    // Update is called once per frame
    void Update()
    {
        // Enumerates a copy so destroyed entries can be removed without changing the list being
        // iterated; Unity's == null is true for destroyed objects.
        foreach (GameObject enemy in enemies.ToList())
        {
            if (enemy == null)
            {
                enemies.Remove(enemy);
            }
        }

        if (enemies.Count != 0)
        {
            // The timer advances only while enemies are present and is not reset when they leave,
            // so a partial wait carries over to the next enemy.
            timer += Time.deltaTime;
            target = enemies[0];
            if (timer >= timeBetweenFiring)
            {
                Fire();
                timer = 0f;
            }
        }
    }

    private void Fire()
    {
        GameObject arrow = Instantiate(archerPrefab, fireSpot.transform.position, transform.rotation);
        if (arrow.GetComponent<Bullet2>() != null)
        {
            arrow.GetComponent<Bullet2>().target = target;
        }
        else
        {
            // The Archer component is enabled only after its target is set, because its OnEnable
            // turns toward that target.
            arrow.GetComponent<Archer>().target = target;
            arrow.GetComponent<Archer>().enabled = true;
        }
        target = null;
    }
}
