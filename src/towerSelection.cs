/*
 * Holds the prefab the player will build; towerButtons sets it and towerManager reads it. Each
 * select method picks a fixed slot, so towerPrefabs needs four entries in the order archery,
 * cannon, mage, gold. disableSelect clears the choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class towerSelection : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> towerPrefabs;

    public GameObject selectedTowerPrefab;

    public void onSelectArchery()
    {
        selectedTowerPrefab = towerPrefabs[0];
    }

    public void onSelectCannon()
    {
        selectedTowerPrefab = towerPrefabs[1];
    }

    public void onSelectMage()
    {
        selectedTowerPrefab = towerPrefabs[2];
    }

    public void onSelectGold()
    {
        selectedTowerPrefab = towerPrefabs[3];
    }

    public void disableSelect()
    {
        selectedTowerPrefab = null;
    }
}
