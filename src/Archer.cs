/*
 * Moves a spawned arrow toward its assigned enemy each frame and damages the enemy on contact.
 * ArcherTower sets target before enabling this component, so OnEnable can turn toward it. The
 * arrow removes itself when its target is gone, is already at zero health, or is hit.
 */
using UnityEngine;

public class Archer : MonoBehaviour
{
    public float fireSpeed;
    public GameObject target;
    public int damage;
    /// <summary>
    /// Aims 1.5 units above the target's pivot rather than at its base.
    /// </summary>
    private Vector3 offset = new Vector3(0, 1.5f, 0);

    void OnEnable()
    {
        this.transform.LookAt(target.transform.position);
    }
    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            if (target.GetComponent<Enemy_Object>().health > 0)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, target.transform.position + offset, fireSpeed * Time.deltaTime);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "enemy")
        {
            other.GetComponent<Enemy_Object>().gotDamage(damage);
            Destroy(this.gameObject);
        }
    }
}
