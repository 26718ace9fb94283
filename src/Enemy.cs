/*
 * Serializable description of one enemy group, giving its prefab, how many to spawn and at what
 * interval. EnemySpawner.Spawn reads the count and the prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class Enemy {
    [SerializeField]
    public GameObject prefab;

    [SerializeField]
    public string enemyName {
        get {
            if(prefab != null) {
                return prefab.name;
            }
            // No prefab yet, so no name to give.
            return "";
        }
    }

    [SerializeField]
    public int numEnemies;

    [SerializeField]
    public float spawnInterval;
}
