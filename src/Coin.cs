/*
 * Drifts toward whatever Target a collector assigns, and adds one gold to the CoinManager whenever
 * the coin object is destroyed, however that happens.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public GameObject Target;
    public CoinManager coinManager;

    // Start is called before the first frame update
    void Start()
    {
        // Finds the manager by object name; if none exists, the coin adds no gold when destroyed.
        if (GameObject.Find("CoinManager"))
        {
            coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Target != null)
        {
            Vector3 direction = (Target.transform.position - transform.position).normalized;
            // Moves at a fixed 10 units per second in world space.
            transform.Translate(direction * 10 * Time.deltaTime, Space.World);
        }
    }

    void OnDestroy()
    {
        if (coinManager != null)
        {
            coinManager.setCurrentGold(coinManager.currentCoins + 1);
        }
    }
}
