/*
 * Pulls every coin within 7 units toward this object each frame and destroys coins that touch its
 * trigger. Destroying a coin adds the gold through Coin.OnDestroy.
 */
using UnityEngine;

public class Coincatch : MonoBehaviour
{
    public AudioSource collectSound;
    void Update()
    {
        foreach (Collider collider in Physics.OverlapSphere(transform.position, 7))
        {
            Coin coin = collider.gameObject.GetComponent<Coin>();
            if (coin != null)
            {
                coin.Target = this.gameObject;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Coin coin = other.GetComponent<Coin>();
        if (coin == null)
        {
            return;
        }
        if (collectSound != null)
        {
            collectSound.Play();
        }
        // Only the destroy is needed here, because the gold is added by the coin's own OnDestroy.
        Destroy(coin.gameObject);
    }
}
