using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the opening note until the hand menu canvas is first enabled, then clears it and turns
/// itself off so it never checks again.
/// </summary>
public class StartHandMenu : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject handMenuCanvas;
    public GameObject noteCanvas;
    public TMP_Text note;
    void Start()
    {
        noteCanvas.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (handMenuCanvas.GetComponent<Canvas>().enabled == true)
        {
            note.text = "";
            noteCanvas.SetActive(false);
            this.enabled = false;
        }
    }
}
