/*
 * Hides the general note canvas and the gold note canvas after each has been visible for its own
 * offset time, with a separate timer for each.
 */
using UnityEngine;

public class NoteManager : MonoBehaviour
{
    public GameObject noteCanvas;
    public float offsetTime = 8f;
    private float timer = 0f;
    public GameObject goldNoteCanvas;
    public float goldOffsetTime = 8f;
    private float goldTimer = 0f;


    // Update is called once per frame
    void Update()
    {
        if (noteCanvas.activeSelf == true)
        {
            timer += Time.deltaTime;
            if (timer > offsetTime)
            {
                // Resetting on hide gives the next showing the full duration; if another script
                // hides the canvas early, the elapsed time carries over.
                timer = 0f;
                noteCanvas.SetActive(false);
            }
        }

        // Hiding and re-showing this canvas in the same frame does not reset goldTimer.
        if (goldNoteCanvas.activeSelf == true)
        {
            goldTimer += Time.deltaTime;
            if (goldTimer > goldOffsetTime)
            {
                goldTimer = 0f;
                goldNoteCanvas.SetActive(false);
            }
        }
    }
}
