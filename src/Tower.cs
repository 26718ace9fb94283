/*
 * Carries the build cost that towerManager reads from the selected prefab before placing it.
 */
using UnityEngine;

public class Tower : MonoBehaviour
{
    [SerializeField]
    public int cost;
}
