/*
 * Lets the right-hand controller build and remove towers on grid squares while this component is
 * enabled. Update raycasts through rayInteractor and highlights one towerGrid square: an empty
 * square turns green in build mode, and an occupied one turns red in destroy mode. The Build and
 * Destroy actions act on that highlighted square, and destroyEnabled tracks whether EnableDestroy
 * is held. Gold comes from CoinManager and the prefab from towerSelection. handMenu switches this
 * component on and off, and it subscribes and unsubscribes its handlers as it does.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;

public class towerManager : MonoBehaviour
{
    public int playerResources;

    /// <summary>
    /// The single square that build and destroy act on, or null when none is highlighted. Its
    /// renderer colour is the visible cue, so each reassignment first paints the old square white.
    /// </summary>
    public GameObject highlightedGridSquare;

    public towerSelection towerSelection;

    public CoinManager coinManager;

    public XRRayInteractor rayInteractor;

    public XRInteractorLineVisual lineVisual;
    /// <summary>
    /// Saved gradient that is copied back into the ray's invalid-colour gradient when destroy mode
    /// ends.
    /// </summary>
    public Gradient initialLineColor;

    private InputAction build;
    private InputAction destroy;
    private InputAction enableDestroy;
    public InputActionAsset inputActions;

    public AudioSource constructionSound;

    /// <summary>
    /// True while EnableDestroy is held; buildTower does nothing and Update highlights only
    /// occupied squares.
    /// </summary>
    public bool destroyEnabled;

    public GameObject goldNoteCanvas;
    public TMP_Text note;

    /// <summary>
    /// Handlers are added here every time it is enabled and removed in OnDisable, so each press runs
    /// each handler once however often the menu is toggled.
    /// </summary>
    private void OnEnable()
    {
        // The ray is shown only while this component is enabled; OnDisable hides it again.
        rayInteractor.gameObject.SetActive(true);

        build = inputActions.FindActionMap("XRI RightHand").FindAction("Build");
        build.Enable();
        build.performed += buildTower;

        enableDestroy = inputActions.FindActionMap("XRI RightHand").FindAction("EnableDestroy");
        enableDestroy.Enable();
        enableDestroy.performed += enableDestroyMode;
        // For a button action, performed fires on press and canceled on release, so destroy mode
        // lasts only while the control is held.
        enableDestroy.canceled += disableDestroyMode;

        destroy = inputActions.FindActionMap("XRI RightHand").FindAction("Destroy");
        destroy.Enable();
        destroy.performed += destroyTower;

    }

    public void buildTower(InputAction.CallbackContext context)
    {
        // All four conditions must hold: a prefab is chosen, a square is highlighted, the square
        // has no tower-tagged child, and destroy mode is off.
        if (towerSelection.selectedTowerPrefab != null && highlightedGridSquare != null && hasTower(highlightedGridSquare.transform) == false && destroyEnabled == false)
        {
            // The prefab must carry a Tower component to supply its cost.
            int cost = towerSelection.selectedTowerPrefab.GetComponent<Tower>().cost;
            if (coinManager.currentCoins >= cost)
            {
                // Gold is deducted before spawning. For example, 12 coins and a cost of 5 leave 7,
                // while with 4 coins the else branch shows the gold note and nothing is built.
                coinManager.setCurrentGold(coinManager.currentCoins - cost);
                Debug.Log("Build [" + towerSelection.selectedTowerPrefab.name + "] on grid [" + highlightedGridSquare.name + "]");

                constructionSound.Play();
                Vector3 spawnPosition;
                spawnPosition.x = highlightedGridSquare.transform.position.x;
                // Raised 0.2 units above the square's pivot.
                spawnPosition.y = highlightedGridSquare.transform.position.y + 0.2f;
                spawnPosition.z = highlightedGridSquare.transform.position.z;

                GameObject tower = Object.Instantiate(towerSelection.selectedTowerPrefab, spawnPosition, Quaternion.identity);
                // The tower faces the square's negative right axis, so its orientation follows the
                // square's rotation.
                tower.transform.rotation = Quaternion.LookRotation((highlightedGridSquare.transform.right) * -1f);

                // Parenting to the square is what lets hasTower and destroyTower find the tower
                // later.
                tower.transform.SetParent(highlightedGridSquare.transform);

                // The square now holds a tower, so Update will not highlight it again in build
                // mode; clearing it here leaves nothing selected for a second build.
                resetHighlight();
            }
            else
            {
                if (goldNoteCanvas.activeSelf == false)
                {
                    goldNoteCanvas.SetActive(true);
                    note.text = "Gold not enough!";
                }
                else
                {
                    // When the note is already visible, it is hidden and re-shown so its
                    // components are disabled and enabled again.
                    goldNoteCanvas.SetActive(false);
                    goldNoteCanvas.SetActive(true);
                    note.text = "Gold not enough!";
                }
            }
        }
    }

    public void destroyTower(InputAction.CallbackContext context)
    {
        // Requires destroy mode and a highlighted square that holds a tower.
        if (highlightedGridSquare != null && hasTower(highlightedGridSquare.transform) == true && destroyEnabled == true)
        {
            // Destroy is deferred to the end of the frame, so the children stay in place during
            // the loop and every tower-tagged child is removed.
            for (int i = 0; i < highlightedGridSquare.transform.childCount; ++i)
            {
                Transform child = highlightedGridSquare.transform.GetChild(i);
                if (child.gameObject.CompareTag("tower"))
                {
                    Debug.Log("destroy tower");
                    constructionSound.Play();
                    Object.Destroy(child.gameObject);
                }
            }
        }
    }

    void Update()
    {
        RaycastHit hit;

        // When the ray hits nothing, the current highlight stays as it is.
        if (rayInteractor.TryGetCurrent3DRaycastHit(out hit))
        {
            if (hit.transform.tag == "towerGrid")
            {
                if (destroyEnabled == false)
                {
                    // In build mode only empty squares are highlighted, and repainting is skipped
                    // while the ray stays on the same square.
                    if (hasTower(hit.transform) == false && highlightedGridSquare != hit.transform.gameObject)
                    {
                        // Reset the color of the previously highlighted grid square
                        if (highlightedGridSquare != null)
                        {
                            highlightedGridSquare.GetComponent<Renderer>().material.color = Color.white;
                        }

                        // Highlight the new grid square
                        highlightedGridSquare = hit.transform.gameObject;
                        highlightedGridSquare.GetComponent<Renderer>().material.color = Color.green;
                    }
                }
                else
                {
                    // In destroy mode only squares holding a tower are highlighted, in red.
                    if (hasTower(hit.transform) == true && highlightedGridSquare != hit.transform.gameObject)
                    {
                        // Reset the color of the previously highlighted grid square
                        if (highlightedGridSquare != null)
                        {
                            highlightedGridSquare.GetComponent<Renderer>().material.color = Color.white;
                        }

                        // Highlight the new grid square
                        highlightedGridSquare = hit.transform.gameObject;
                        highlightedGridSquare.GetComponent<Renderer>().material.color = Color.red;
                    }

                }
            }
            else
            {
                // Pointing at anything that is not a grid square clears the highlight.
                if (highlightedGridSquare != null)
                {
                    highlightedGridSquare.GetComponent<Renderer>().material.color = Color.white;
                    highlightedGridSquare = null;
                }
            }
        }
    }

    private void enableDestroyMode(InputAction.CallbackContext context)
    {
        destroyEnabled = true;

        // One red colour key at its default time of 0, with full alpha, makes the invalid gradient
        // solid red.
        GradientColorKey[] colorKey = new GradientColorKey[1];
        colorKey[0].color = Color.red;

        GradientAlphaKey[] alphaKey = new GradientAlphaKey[1];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;

        // Only the invalid-colour gradient changes, which the line shows when the ray has no valid
        // interaction target.
        lineVisual.invalidColorGradient.SetKeys(colorKey, alphaKey);
    }

    private void disableDestroyMode(InputAction.CallbackContext context)
    {
        destroyEnabled = false;
        // Clearing the red highlight lets Update choose a square again under build-mode rules.
        resetHighlight();

        lineVisual.invalidColorGradient.SetKeys(initialLineColor.colorKeys, initialLineColor.alphaKeys);
    }

    public void resetHighlight()
    {
        if (highlightedGridSquare != null)
        {
            // Resets the square to white whether it was green or red.
            highlightedGridSquare.GetComponent<Renderer>().material.color = Color.white;
            highlightedGridSquare = null;
        }
    }

    /// <summary>
    /// Takes the handlers off, hides the ray, clears the UI selection and the chosen tower, so
    /// reopening the menu starts with nothing chosen.
    /// </summary>
    private void OnDisable()
    {
        resetHighlight();

        build.performed -= buildTower;
        enableDestroy.performed -= enableDestroyMode;
        enableDestroy.canceled -= disableDestroyMode;
        destroy.performed -= destroyTower;

        rayInteractor.gameObject.SetActive(false);

        // Clearing the selection deselects the current button; if that button is a towerButtons,
        // its OnDeselect also clears the prefab.
        EventSystem.current.SetSelectedGameObject(null);
        towerSelection.selectedTowerPrefab = null;
    }

    /// <summary>
    /// Returns true as soon as any direct child is tagged tower; grandchildren are not checked.
    /// </summary>
    private bool hasTower(Transform grid)
    {
        for (int i = 0; i < grid.childCount; ++i)
        {
            if (grid.GetChild(i).gameObject.CompareTag("tower"))
            {
                return true;
            }
        }

        return false;
    }
}
