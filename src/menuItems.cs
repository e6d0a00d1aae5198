/*
 * Drives one entry of a loadout menu. Pointer and selection events recolor its Image and child
 * texts: gray while highlighted, white with black text while chosen, and black with white text
 * otherwise. selectThisItem writes the entry's value into the game manager field picked by type.
 * selectThisUnlockLoadout instead looks up that entry's unlock costs and hands them to the
 * unlockLoadout panel. Choosing an entry through setSelected clears the enabled siblings under the
 * same parent. Disabled entries ignore every event and show gray text on black.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using TMPro;

public class menuItems : MonoBehaviour, IPointerEnterHandler, ISelectHandler, IPointerExitHandler, IDeselectHandler, ISubmitHandler
{
    public gameManager myGameManager;
    /// <summary>
    /// Marks this entry as the chosen one in its group; the exit and deselect handlers read it to
    /// decide between the chosen and the idle colors.
    /// </summary>
    public bool selected;
    /// <summary>
    /// While true, every event handler and both select methods return without doing anything, so
    /// the entry keeps the look set by setDisabled.
    /// </summary>
    public bool disabled;
    /// <summary>
    /// Index that is either written into the game manager or used to look up costs in the matching
    /// manager's list, so it must lie within that list.
    /// </summary>
    public int value;
    /// <summary>
    /// Category key; only the six strings in the switches have an effect. Any other key skips the
    /// assignment, and the unlock panel then receives an empty cost list.
    /// </summary>
    public string type;
    /// <summary>
    /// Both panel references are optional; when one is unassigned, the step that uses it is
    /// skipped.
    /// </summary>
    public GameObject loadoutOverlay;
    public GameObject unlockLoadout;

    private AudioManager audioManager;
    private Color white = Color.white;
    /// <summary>
    /// Dark gray is used for the highlighted background and for the text of disabled entries.
    /// </summary>
    private Color gray = new Color(0.13f, 0.13f, 0.13f, 1);
    private Color black = Color.black;

    /// <summary>
    /// Submitting paints the chosen colors at once but does not change selected; the flag is set
    /// only through setSelected.
    /// </summary>
    public void OnSubmit(BaseEventData eventData)
    {
        if (!disabled)
        {
            GetComponent<Image>().color = white;
            foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = black;
            }
        }
    }

    /// <summary>
    /// Keyboard or controller highlight, drawn the same way as a pointer hover but without the
    /// hover sound.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if (!disabled)
        {
            GetComponent<Image>().color = gray;
            foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = white;
            }
        }
    }

    /// <summary>
    /// Falls back to the chosen look or the idle look, depending on selected, so a highlight never
    /// hides which entry is chosen.
    /// </summary>
    public void OnDeselect(BaseEventData eventData)
    {
        if (!disabled)
        {
            if (selected)
            {
                GetComponent<Image>().color = white;
                foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
                {
                    text.color = black;
                }
            }
            else
            {
                GetComponent<Image>().color = black;
                foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
                {
                    text.color = white;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!disabled)
        {   
            GetComponent<Image>().color = gray;
            foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = white;
            }
            // audioManager is fetched only in Start, so an event that arrives before Start, or a
            // missing AudioManager instance, plays no sound.
            if (audioManager != null)
            {
                audioManager.Play("button-hover1", 1f);
            }
        }
    }

    /// <summary>
    /// Mirrors OnDeselect, so leaving with the pointer and leaving with navigation restore the same
    /// colors.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!disabled)
        {
            if (selected)
            {
                GetComponent<Image>().color = white;
                foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
                {
                    text.color = black;
                }
            }
            else
            {
                GetComponent<Image>().color = black;
                foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
                {
                    text.color = white;
                }
            }
        }
    }

    /// <summary>
    /// Runs in a fixed order: click sound, then setSelected, which clears the siblings, then the
    /// game manager field is written, and only after that is the overlay text refreshed.
    /// </summary>
    public void selectThisItem()
    {
        if (!disabled)
        {
            if (audioManager != null)
            {
                audioManager.Play("button1", 1f);
            }

            setSelected(true);

            // Example: a type of "gloves" with a value of 2 sets selectedGloves to 2.
            switch (type)
            {
                case "activeItem":
                    myGameManager.selectedActiveItem = value;
                    break;

                case "class":
                    myGameManager.selectedClass = value;
                    break;

                case "gloves":
                    myGameManager.selectedGloves = value;
                    break;

                case "boots":
                    myGameManager.selectedBoots = value;
                    break;

                case "equipment":
                    myGameManager.selectedEquipment = value;
                    break;

                case "weapon":
                    myGameManager.selectedWeapon = value;
                    break;
            }

            if (loadoutOverlay != null)
            {
                loadoutOverlay.GetComponent<loadoutOverlay>().setText();
            }
        }
    }

    public void selectThisUnlockLoadout()
    {
        if (!disabled)
        {
            if (audioManager != null)
            {
                audioManager.Play("button1", 1f);
            }

            setSelected(true);

            // Stays empty when type matches none of the cases below.
            List<string> curCosts = new List<string>();

            switch (type)
            {
                case "activeItem":
                    // Each case indexes its manager's list with value, so an index out of range
                    // throws here.
                    curCosts = activeItemsManager.instance.activeItems[value].costs;
                    break;

                case "class":
                    curCosts = startStatsManager.instance.startClass[value].costs;
                    break;

                case "gloves":
                    curCosts = startStatsManager.instance.gloves[value].costs;
                    break;

                case "boots":
                    curCosts = startStatsManager.instance.boots[value].costs;
                    break;

                case "equipment":
                    curCosts = startStatsManager.instance.equipment[value].costs;
                    break;

                case "weapon":
                    curCosts = weaponManager.instance.weapons[value].costs;
                    break;
            }

            if (unlockLoadout != null)
            {
                // selectedItem and curCosts are filled in before setUnlockMats is called with the
                // same list.
                unlockLoadout.GetComponent<unlockLoadout>().selectedItem = gameObject;
                unlockLoadout.GetComponent<unlockLoadout>().curCosts = curCosts;
                unlockLoadout.GetComponent<unlockLoadout>().setUnlockMats(curCosts);
            }
        }
    }

    /// <summary>
    /// Passing true first calls setSelected(false) on every enabled sibling. That inner call never
    /// recurses, because the sibling loop runs only for true. Every sibling must carry a menuItems
    /// component. Disabled siblings are skipped and keep their colors.
    /// </summary>
    public void setSelected(bool state)
    {
        if (state)
        {
            foreach (Transform child in transform.parent)
            {
                if (child != transform)
                {
                    if (!child.GetComponent<menuItems>().disabled)
                    {
                        child.GetComponent<menuItems>().setSelected(false);
                    }
                }
            }
        }

        selected = state;

        if (state)
        {
            GetComponent<Image>().color = white;
            foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = black;
            }
        } else {
            GetComponent<Image>().color = black;
            foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = white;
            }
        }
    }

    /// <summary>
    /// Passing false only clears the flag and leaves the current colors in place until the next
    /// event or setSelected call.
    /// </summary>
    public void setDisabled(bool state)
    {
        disabled = state;

        if (state)
        {
            GetComponent<Image>().color = black;
            foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = gray;
            }
        }
    }

    /// <summary>
    /// Applies the flags set in the Inspector. setDisabled runs after setSelected, so when both are
    /// set the disabled look wins. A preset selected entry also clears its enabled siblings here.
    /// </summary>
    void Start()
    {
        audioManager = AudioManager.instance;

        if (selected)
        {
            setSelected(true);
        }

        if (disabled)
        {
            setDisabled(true);
        }
    }
}
