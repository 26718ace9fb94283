using TMPro;
using UnityEngine;

public class CountDown : MonoBehaviour
{
    // Start is called before the first frame update
    public float timeRemaining;
    public TMP_Text countDownUI;

    private void Start()
    {
        countDownUI.text = string.Empty;

    }

    // Update is called once per frame
    void Update()
    {
        if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
            DisplayTime(timeRemaining);
        }
    }

    void DisplayTime(float timeToDisplay)
    {
        // The format rounds to whole seconds, so "Start!" replaces any value under half a second;
        // the last step can go just below zero, which .NET formats as "-0s".
        countDownUI.text = timeToDisplay.ToString("0s");
        if (countDownUI.text == "0s" || countDownUI.text == "-0s") {
            countDownUI.text = "Start!";
        }
    }
}
