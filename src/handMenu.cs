/*
 * Toggles the hand menu canvas on the left-hand Menu action and flips towerManager's enabled state
 * at the same time, so building input switches together with the menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class handMenu : MonoBehaviour
{
    public InputActionAsset inputActions;

    private Canvas handMenuCanvas;
    private InputAction menu;

    public towerManager towerManager;

    // Start is called before the first frame update
    void Start()
    {
        handMenuCanvas = GetComponent<Canvas>();
        // The canvas starts hidden, and towerManager flips from whatever state it starts in.
        handMenuCanvas.enabled = false;

        menu = inputActions.FindActionMap("XRI LeftHand").FindAction("Menu");
        menu.Enable();
        menu.performed += ToggleMenu;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the input action from calling into a destroyed component.
        menu.performed -= ToggleMenu;
    }


    public void ToggleMenu(InputAction.CallbackContext context)
    {
        handMenuCanvas.enabled = !handMenuCanvas.enabled;
        if (towerManager != null)
        {
            towerManager.enabled = !towerManager.enabled;
        }
    }
}
