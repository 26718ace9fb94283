/*
 * When the U key is released, replaces this tower with higherlevelTower at the same position and
 * rotation, then removes itself.
 */
using UnityEngine;

public class towerUpgrader : MonoBehaviour
{
    public GameObject higherlevelTower;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.U))
        {
            // Keeping the same parent leaves the upgraded tower under its grid square, where
            // towerManager looks for towers.
            Instantiate(higherlevelTower, this.transform.position, this.transform.rotation).transform.SetParent(this.transform.parent);
            Destroy(this.gameObject);
        }
    }
}
