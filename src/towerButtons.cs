/*
 * Maps a UI button's select and deselect events to towerSelection. Selecting sets the chosen
 * prefab by towerIndex 0 to 3, and deselecting clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class towerButtons : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public int towerIndex;
    public towerSelection towerSelection;

    public void OnSelect(BaseEventData eventData)
    {
        // Unity's bool conversion skips the call when no towerSelection is assigned or it was
        // destroyed.
        if (towerSelection)
        {
            // An index outside 0 to 3 changes nothing on select.
            if (towerIndex == 0)
            {
                towerSelection.onSelectArchery();
            }
            else if (towerIndex == 1)
            {
                towerSelection.onSelectCannon();
            }
            else if (towerIndex == 2)
            {
                towerSelection.onSelectMage();
            }
            else if (towerIndex == 3)
            {
                towerSelection.onSelectGold();
            }
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (towerSelection)
        {
            towerSelection.disableSelect();
        }
    }
}
