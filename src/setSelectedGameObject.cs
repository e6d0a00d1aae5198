/*
 * Gives UI focus to selectedObject when this component is enabled, when selectThisGameObject is
 * called, and on the first frame the game manager reports a connected controller. bConnected holds
 * the previous frame's state, so focus is reset only on that change and not on every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class setSelectedGameObject : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject selectedObject;
    bool bConnected = false;

    private void selectGameObject()
    {
        if (selectedObject != null)
        {
            // Clearing first makes the EventSystem send a fresh select event even when the target
            // is already selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(selectedObject);

            if (selectedObject.GetComponent<buttons>())
            {
                selectedObject.GetComponent<buttons>().setButtonGray();
            }
        }
    }

    /// <summary>
    /// A null argument is ignored, and the current target stays.
    /// </summary>
    public void selectThisGameObject(GameObject thisGameObject = null)
    {
        if (thisGameObject != null)
        {
            selectedObject = thisGameObject;
            selectGameObject();
        }
    }

    void OnEnable()
    {
        selectGameObject();
    }

    void Update()
    {
        if (myGameManager.controllerConnected == true)
        {
            if (bConnected == false)
            {
                selectGameObject();
            }
            bConnected = true;
        }
        else
        {
            bConnected = false;
        }
    }
}
