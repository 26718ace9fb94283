/*
 * Wraps the Slider on the same object so callers can set its maximum and current value in health
 * units.
 */
using UnityEngine;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour
{
    // Start is called before the first frame update
    private Slider healthSlider;
    void Start()
    {
        // The slider is fetched in Start, so SetMaxHealth or SetHealth must not be called before
        // Start has run.
        healthSlider = GetComponent<Slider>();
    }

    public void SetMaxHealth(int maxHealth)
    {
        healthSlider.maxValue = maxHealth;
        // Setting the maximum also fills the bar.
        healthSlider.value = maxHealth;
    }

    public void SetHealth(int health)
    {
        healthSlider.value = health;
    }

}
