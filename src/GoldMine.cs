/*
 * Produces a batch of coins after produceRate seconds, then waits until every coin is destroyed
 * before the timer starts again. isCoinProduced gates the cycle. ProduceGold spawns one coin per
 * coinLocation and the VFX is hidden. Once coinAllDestroyed reports true, the timer restarts and
 * the VFX returns.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class GoldMine : MonoBehaviour
{
    public float produceRate;
    private float timer;

    public GameObject goldPrefab;
    public Transform[] coinLocation;

    private bool isCoinProduced;
    /// <summary>
    /// Entries are never removed, so coins from earlier batches stay listed; destroyed ones count
    /// as gone in coinAllDestroyed.
    /// </summary>
    public List<GameObject> producedCoin;

    public GameObject VFX;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= produceRate && isCoinProduced == false)
        {
            ProduceGold();
            isCoinProduced = true;
            VFX.SetActive(false);
        }

        // This check also runs in the frame coins are produced, but the new coins are not
        // destroyed yet, so the reset waits.
        if (coinAllDestroyed() == true && isCoinProduced == true)
        {
            timer = 0;
            isCoinProduced = false;
            VFX.SetActive(true);
        }
    }

    void ProduceGold()
    {
        foreach (Transform goldLocation in coinLocation)
        {
            Vector3 spawnLocation = goldLocation.position;
            GameObject producedGold = Instantiate(goldPrefab, spawnLocation, Quaternion.identity);

            // Coins are parented to the mine, so destroying the mine also destroys its coins.
            producedGold.transform.SetParent(this.transform);

            producedCoin.Add(producedGold);
        }
    }

    bool coinAllDestroyed()
    {
        foreach (GameObject gold in producedCoin)
        {
            // IsDestroyed is the Unity.VisualScripting extension imported above; with an empty
            // list the method returns true.
            if (gold.IsDestroyed() == false)
            {
                return false;
            }
        }

        return true;
    }
}
