/*
 * Builds an overlay for unlocking loadout options of one category: active items, classes, gloves,
 * boots, equipment or weapons. initUnlockLoadoutOverlay fills a scroll list with one button per
 * option and preselects the first locked one. setUnlockMats then fills a second list with that
 * option's material costs and decides whether the unlock button or unlockText is shown. Pressing
 * unlock runs unlockItem, which marks the option selectable, spends the materials and saves, and
 * then rebuilds the whole overlay. openCollectibleDetail and OnEnable let the player view a
 * material and return with the cost list redrawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class unlockLoadout: MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject title;
    public GameObject listContent;
    public GameObject listButton;
    public GameObject matsContent;
    public GameObject matsButton;
    public GameObject unlockButton;
    public GameObject unlockText;
    public GameObject backButton;
    public GameObject collectibleDetail;
    public GameObject collectibleDetailBack;
    /// <summary>
    /// Chooses which manager array initUnlockLoadoutOverlay lists and which title it shows. Any
    /// value not matched in the switch leaves the list empty and the title unchanged.
    /// </summary>
    public string category;
    /// <summary>
    /// Holds the option that unlockItem acts on. initUnlockLoadoutOverlay sets it to the first
    /// locked option, and it is public so other objects can set it too.
    /// </summary>
    public GameObject selectedItem;
    /// <summary>
    /// Scratch reference reused for each instantiated list or material button.
    /// </summary>
    private GameObject thisSpawnedButton;
    private GameObject newFirstItem;
    private bool bNewFirstItemSet;
    /// <summary>
    /// Cost codes of the preselected option. OnEnable uses it to redraw the materials list, so it
    /// is reset to an empty list on each rebuild.
    /// </summary>
    public List<string> curCosts = new List<string>();
    /// <summary>
    /// Number of options listed for the current category. It sets the height of the list content
    /// after the switch.
    /// </summary>
    private int count = 0;
    /// <summary>
    /// Keeps the unlock button's click listener from being added again on later calls to
    /// setUnlockMats. Without it, listeners would pile up and one click would unlock and spend
    /// several times.
    /// </summary>
    private bool bClickEventsSet = false;

    /// <summary>
    /// Rebuilds the option list from scratch for the current category. Run it after changing
    /// category or after an unlock.
    /// </summary>
    public void initUnlockLoadoutOverlay()
    {
        clearContentScrollView();
        count = 0;
        newFirstItem = null;
        bNewFirstItemSet = false;
        curCosts = new List<string>();

        // Both start hidden. They become visible only if setUnlockMats runs, so a category with no
        // locked option, or a preselected option with an empty cost list, shows neither.
        unlockButton.SetActive(false);
        unlockText.SetActive(false);
        switch (category)
        {
            case "activeItem":
                title.GetComponent<TextMeshProUGUI>().text = "Unlock Active Item";
                count = activeItemsManager.instance.activeItems.Length;
                for (int i = 0; i < count; i++)
                {
                    thisSpawnedButton = Instantiate(listButton, listContent.transform, false);
                    // Rows are stacked 90 units apart from the top, so option 3 sits at y = -270.
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = activeItemsManager.instance.activeItems[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = activeItemsManager.instance.activeItems[i].info;

                    // Options that are already selectable are unlocked and have nothing to unlock,
                    // so their buttons are flagged disabled.
                    thisSpawnedButton.GetComponent<menuItems>().disabled = activeItemsManager.instance.activeItems[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "activeItem";
                    // The index into activeItems, read back by unlockItem to find the same entry.
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().unlockLoadout = this.gameObject;

                    // Only the first locked option in array order is remembered. Its costs are
                    // what the materials list shows first.
                    if (!bNewFirstItemSet && !activeItemsManager.instance.activeItems[i].selectable)
                    {
                        newFirstItem = thisSpawnedButton;
                        bNewFirstItemSet = true;
                        curCosts = activeItemsManager.instance.activeItems[i].costs;
                    }
                }
                break;
            // Each remaining case repeats the activeItem steps against its own startStatsManager
            // array, with its own type string for unlockItem to match.
            case "class":
                title.GetComponent<TextMeshProUGUI>().text = "Unlock Class";
                count = startStatsManager.instance.startClass.Length;
                for (int i = 0; i < count; i++)
                {
                    thisSpawnedButton = Instantiate(listButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.startClass[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.startClass[i].info;

                    thisSpawnedButton.GetComponent<menuItems>().disabled = startStatsManager.instance.startClass[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "class";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().unlockLoadout = this.gameObject;

                    if (!bNewFirstItemSet && !startStatsManager.instance.startClass[i].selectable)
                    {
                        newFirstItem = thisSpawnedButton;
                        bNewFirstItemSet = true;
                        curCosts = startStatsManager.instance.startClass[i].costs;
                    }
                }
                break;
            case "gloves":
                title.GetComponent<TextMeshProUGUI>().text = "Unlock Gloves";
                count = startStatsManager.instance.gloves.Length;
                for (int i = 0; i < count; i++)
                {
                    thisSpawnedButton = Instantiate(listButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.gloves[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.gloves[i].info;

                    thisSpawnedButton.GetComponent<menuItems>().disabled = startStatsManager.instance.gloves[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "gloves";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().unlockLoadout = this.gameObject;

                    if (!bNewFirstItemSet && !startStatsManager.instance.gloves[i].selectable)
                    {
                        newFirstItem = thisSpawnedButton;
                        bNewFirstItemSet = true;
                        curCosts = startStatsManager.instance.gloves[i].costs;
                    }
                }
                break;
            case "boots":
                title.GetComponent<TextMeshProUGUI>().text = "Unlock Boots";
                count = startStatsManager.instance.boots.Length;
                for (int i = 0; i < count; i++)
                {
                    thisSpawnedButton = Instantiate(listButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.boots[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.boots[i].info;

                    thisSpawnedButton.GetComponent<menuItems>().disabled = startStatsManager.instance.boots[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "boots";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().unlockLoadout = this.gameObject;

                    if (!bNewFirstItemSet && !startStatsManager.instance.boots[i].selectable)
                    {
                        newFirstItem = thisSpawnedButton;
                        bNewFirstItemSet = true;
                        curCosts = startStatsManager.instance.boots[i].costs;
                    }
                }
                break;
            case "equipment":
                title.GetComponent<TextMeshProUGUI>().text = "Unlock Equipment";
                count = startStatsManager.instance.equipment.Length;
                for (int i = 0; i < count; i++)
                {
                    thisSpawnedButton = Instantiate(listButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.equipment[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.equipment[i].info;

                    thisSpawnedButton.GetComponent<menuItems>().disabled = startStatsManager.instance.equipment[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "equipment";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().unlockLoadout = this.gameObject;

                    if (!bNewFirstItemSet && !startStatsManager.instance.equipment[i].selectable)
                    {
                        newFirstItem = thisSpawnedButton;
                        bNewFirstItemSet = true;
                        curCosts = startStatsManager.instance.equipment[i].costs;
                    }
                }
                break;
            // Same steps against weaponManager.weapons, tagged "weapon".
            case "weapon":
                title.GetComponent<TextMeshProUGUI>().text = "Unlock Weapon";
                count = weaponManager.instance.weapons.Length;
                for (int i = 0; i < count; i++)
                {
                    thisSpawnedButton = Instantiate(listButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = weaponManager.instance.weapons[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = weaponManager.instance.weapons[i].info;

                    thisSpawnedButton.GetComponent<menuItems>().disabled = weaponManager.instance.weapons[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "weapon";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().unlockLoadout = this.gameObject;

                    if (!bNewFirstItemSet && !weaponManager.instance.weapons[i].selectable)
                    {
                        newFirstItem = thisSpawnedButton;
                        bNewFirstItemSet = true;
                        curCosts = weaponManager.instance.weapons[i].costs;
                    }
                }
                break;
        }
        // When every option is already unlocked, no option is preselected and focus goes to the
        // back button instead.
        if (newFirstItem != null)
        {
            selectedItem = newFirstItem;
            newFirstItem.GetComponent<menuItems>().selected = true;
            // Passes the preselected button to the setSelectedGameObject component on this object.
            this.GetComponent<setSelectedGameObject>().selectThisGameObject(newFirstItem);

            // An option with no costs clears any rows left from the previous option and does not
            // call setUnlockMats.
            if (curCosts.Count > 0)
            {
                setUnlockMats(curCosts);
            }
            else
            {
                clearMatsScrollView();
            }
        } else
        {
            clearMatsScrollView();
            this.GetComponent<setSelectedGameObject>().selectThisGameObject(backButton);
        }
        // Sizes the content to the rows plus 10 units less gap, so 5 options give a height of 90 *
        // 5 - 10 = 440.
        listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (90 * count) - 10);
    }
    /// <summary>
    /// Destroys every button spawned under listContent by an earlier build.
    /// </summary>
    private void clearContentScrollView()
    {
        foreach (Transform button in listContent.transform)
        {
            Destroy(button.gameObject);
        }
    }

    /// <summary>
    /// Draws one row per cost entry, showing the material's name, the player's collected amount and
    /// its price. It then shows the unlock button only if every listed entry is covered.
    /// </summary>
    public void setUnlockMats(List<string> costs)
    {
        clearMatsScrollView();

        bool bAvailableMats = true;
        for (int i = 0; i < costs.Count; i++)
        {
            // Looks up the cost code in the master material list and uses the first match.
            IEnumerable<Mat> mats = matsList.instance.list.Where(list => list.code == costs[i]);
            Mat currentMat;
            if (mats.ToList().Count > 0)
            {
                currentMat = mats.ToList()[0];
            }
            else
            {
                // A code with no entry in matsList gets no row and is left out of the
                // affordability check. The following rows still use their own index for position,
                // so a gap is left.
                continue;
            }
            thisSpawnedButton = Instantiate(matsButton, matsContent.transform, false);
            // Rows use the cost index for position, so a code listed twice appears as two rows 90
            // units apart.
            thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
            thisSpawnedButton.GetComponent<collectibleItems>().code = currentMat.code;
            thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = currentMat.name;

            // Looks up how many of this material the player has collected.
            IEnumerable<MatCollected> itemMats = MatsManager.instance.totalMats.Where(totalMats => totalMats.code == currentMat.code);
            if (itemMats.ToList().Count > 0)
            {
                thisSpawnedButton.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Amount: " + globalFunctions.formatScore(itemMats.ToList()[0].amount);
                // An entry counts as affordable when its collected amount covers every cost entry
                // naming it, as unlockItem takes one unit per entry. One entry short or uncollected
                // hides the unlock button and shows unlockText instead.
                if (itemMats.ToList()[0].amount < costs.Count(cost => cost == currentMat.code))
                {
                    bAvailableMats = false;
                }
            }
            else
            {
                // A material never collected counts as amount 0 and always blocks the unlock.
                thisSpawnedButton.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Amount: 0";
                bAvailableMats = false;
            }
            thisSpawnedButton.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Price: " + globalFunctions.formatScore(currentMat.cost);

            thisSpawnedButton.transform.GetChild(2).GetComponent<Image>().sprite = currentMat.image;
            // currentMat is declared inside the loop, so each row's listener opens the detail for
            // its own material.
            thisSpawnedButton.GetComponent<Button>().onClick.AddListener(() => openCollectibleDetail(currentMat.code));
        }

        if (bAvailableMats)
        {
            unlockButton.SetActive(true);
            if (!bClickEventsSet)
            {
                // unlockItem runs before the rebuild, so the new list already shows the option as
                // unlocked and preselects the next locked one.
                unlockButton.GetComponent<Button>().onClick.AddListener(() => { unlockItem(); initUnlockLoadoutOverlay(); });
                bClickEventsSet = true;
            }
            unlockText.SetActive(false);
        } else
        {
            unlockButton.SetActive(false);
            unlockText.SetActive(true);
        }
    }
    /// <summary>
    /// Swaps this overlay for the collectible detail of one material code. The detail's back button
    /// is pointed at this overlay so it can be shown again.
    /// </summary>
    public void openCollectibleDetail(string code = "")
    {
        collectibleDetail.GetComponent<collectibleDetail>().code = code;
        // Disabling this object here means showing it again triggers OnEnable, which redraws the
        // cost rows.
        this.gameObject.SetActive(false);
        collectibleDetail.SetActive(true);
        collectibleDetailBack.GetComponent<buttons>().showObject = this.gameObject;
    }
    private void clearMatsScrollView()
    {
        foreach (Transform mat in matsContent.transform)
        {
            Destroy(mat.gameObject);
        }
    }
    /// <summary>
    /// Unlocks the selected option, spends its materials and saves. Only the click listener added
    /// in setUnlockMats calls it, and it runs after setUnlockMats has checked that the materials
    /// are there.
    /// </summary>
    private void unlockItem()
    {
        // selectedItem is the preselected or clicked option. Its value indexes the array that
        // matches its type.
        int value = selectedItem.GetComponent<menuItems>().value;
        // Any type not matched below leaves this list empty, so nothing is marked selectable or
        // spent.
        List<string> unlockCosts = new List<string>();
        switch (selectedItem.GetComponent<menuItems>().type)
        {
            case "activeItem":
                activeItemsManager.instance.activeItems[value].selectable = true;
                unlockCosts = activeItemsManager.instance.activeItems[value].costs;
                break;
            case "class":
                startStatsManager.instance.startClass[value].selectable = true;
                unlockCosts = startStatsManager.instance.startClass[value].costs;
                break;
            case "gloves":
                startStatsManager.instance.gloves[value].selectable = true;
                unlockCosts = startStatsManager.instance.gloves[value].costs;
                break;
            case "boots":
                startStatsManager.instance.boots[value].selectable = true;
                unlockCosts = startStatsManager.instance.boots[value].costs;
                break;
            case "equipment":
                startStatsManager.instance.equipment[value].selectable = true;
                unlockCosts = startStatsManager.instance.equipment[value].costs;
                break;
            case "weapon":
                weaponManager.instance.weapons[value].selectable = true;
                unlockCosts = weaponManager.instance.weapons[value].costs;
                break;
        }

        // Takes one unit per cost entry, so costs ["A", "A", "B"] remove two A and one B. This
        // matches the per-entry count used in setUnlockMats.
        for (int i = 0; i < unlockCosts.Count; i++)
        {
            IEnumerable<Mat> mats = matsList.instance.list.Where(list => list.code == unlockCosts[i]);
            Mat currentMat;
            if (mats.ToList().Count > 0)
            {
                currentMat = mats.ToList()[0];
            }
            else
            {
                // Codes missing from matsList are skipped here as well, so they are neither shown
                // nor charged.
                continue;
            }
            MatsManager.instance.totalMats.Find(totalMats => totalMats.code == currentMat.code).amount--;
        }
        // Saves through the game manager once the option is marked selectable and the materials
        // are reduced.
        myGameManager.SaveLoadout();
    }

    /// <summary>
    /// Redraws the cost rows with current amounts whenever the overlay is shown again, for example
    /// on return from the collectible detail. This happens only when the preselected option has
    /// costs.
    /// </summary>
    private void OnEnable()
    {
        if (curCosts.Count > 0)
        {
            setUnlockMats(curCosts);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
