/*
 * Fills a scroll list with one button per choice in a single loadout category and shows the
 * details of the choice the game manager currently holds. initLoadOutOverlay removes old buttons,
 * reads the category's array from a singleton manager and stacks one spawned button per entry 90
 * units apart. Each button is tagged with its category string, its array index and this overlay's
 * object, the stored choice is marked as selected, and then setText runs. setText rebuilds the
 * detail panel from the same stored index, formatting start-stat bonuses through printStat.
 * Disabling the overlay asks the game manager to save the loadout.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class loadoutOverlay : MonoBehaviour
{
    /// <summary>
    /// Holds the stored selection indices (selectedClass, selectedWeapon and the rest) that decide
    /// which row starts selected and which entry setText describes. It must be assigned before
    /// initLoadOutOverlay, setText or OnDisable run.
    /// </summary>
    public gameManager myGameManager;
    /// <summary>
    /// Picks the list and the detail layout. The expected values are activeItem, class, gloves,
    /// boots, equipment and weapon. An unknown value spawns no rows in initLoadOutOverlay, and
    /// setText then falls through to the weapon details.
    /// </summary>
    public string category;
    /// <summary>
    /// title and text must carry a TextMeshProUGUI, and listContent is the parent the rows are
    /// spawned under. spawnButton is the prefab: its first two children hold TextMeshProUGUI
    /// labels, and its root has a RectTransform and a menuItems component.
    /// </summary>
    public GameObject title, listContent, text, spawnButton;
    /// <summary>
    /// Last button spawned. Inside the spawn loops it serves only as a working reference to the row
    /// being configured.
    /// </summary>
    GameObject thisSpawnedButton;
    /// <summary>
    /// Becomes true when a spawned row matches the stored selection, which makes the category skip
    /// its fallback of selecting the first row.
    /// </summary>
    bool selectedPrevious;

    /// <summary>
    /// Each case repeats the same steps against a different source array and stored index. A change
    /// to one case's layout or tagging usually has to be copied into the other five.
    /// </summary>
    public void initLoadOutOverlay()
    {
        // Runs before spawning so that buttons from an earlier build are removed instead of being
        // left under the new rows.
        clearScrollView();

        switch (category)
        {
            case "activeItem":
                title.GetComponent<TextMeshProUGUI>().text = "Active Item";
                // The loop bound is the manager's array length at call time, so the list mirrors
                // whatever entries exist when the overlay is built.
                for (int i = 0; i < activeItemsManager.instance.activeItems.Length; i++)
                {
                    // Passing false for worldPositionStays keeps the prefab's local position,
                    // rotation and scale relative to listContent. As a result, the localPosition
                    // set next is measured inside the list and not in world space.
                    thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);
                    // Rows are stacked downward 90 units apart starting at y 0. For example, index
                    // 0 sits at y 0 and index 2 at y -180.
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    // Child 0 of the button receives the entry name and child 1 its description,
                    // so the prefab's child order must match.
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = activeItemsManager.instance.activeItems[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = activeItemsManager.instance.activeItems[i].info;
                    // Entries whose selectable flag is false are still listed, but they are
                    // flagged as disabled on their menuItems component.
                    thisSpawnedButton.GetComponent<menuItems>().disabled = !activeItemsManager.instance.activeItems[i].selectable;
                    // type repeats this case's category string and value is the array index, so
                    // together they identify the entry the row represents.
                    thisSpawnedButton.GetComponent<menuItems>().type = "activeItem";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().loadoutOverlay = gameObject;
                    // Compares the row against the index already stored on the game manager, so
                    // building the list again highlights the current choice.
                    if (i == myGameManager.selectedActiveItem)
                    {
                        thisSpawnedButton.GetComponent<menuItems>().selected = true;
                        // Hands the row to the setSelectedGameObject component on this overlay,
                        // which makes it the initially selected object.
                        GetComponent<setSelectedGameObject>().selectThisGameObject(thisSpawnedButton);
                        selectedPrevious = true;
                    }
                }
                // Fallback for when no row matched the stored index: the first child of the list
                // is marked and selected instead. This assumes the list has at least one child.
                if (!selectedPrevious)
                {
                    listContent.transform.GetChild(0).GetComponent<menuItems>().selected = true;
                    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);
                }
                // Sets the content height to fit every row. With n rows spaced 90 apart the height
                // is 90·n − 10, so 4 active items give 350. An x delta of 0 leaves the width to
                // the anchors.
                listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90*activeItemsManager.instance.activeItems.Length-10);
                break;
            // Follows the same steps as the active item case, reading startStatsManager.startClass
            // and comparing against myGameManager.selectedClass.
            case "class":
                title.GetComponent<TextMeshProUGUI>().text = "Class";
                for (int i = 0; i < startStatsManager.instance.startClass.Length; i++)
                {
                    thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.startClass[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.startClass[i].info;
                    thisSpawnedButton.GetComponent<menuItems>().disabled = !startStatsManager.instance.startClass[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "class";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().loadoutOverlay = gameObject;
                    if (i == myGameManager.selectedClass)
                    {
                        thisSpawnedButton.GetComponent<menuItems>().selected = true;
                        GetComponent<setSelectedGameObject>().selectThisGameObject(thisSpawnedButton);
                        selectedPrevious = true;
                    }
                }
                if (!selectedPrevious)
                {
                    listContent.transform.GetChild(0).GetComponent<menuItems>().selected = true;
                    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);
                }
                listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90 * startStatsManager.instance.startClass.Length - 10);
                break;
            // Gloves, boots and equipment read their arrays from startStatsManager. They compare
            // against selectedGloves, selectedBoots and selectedEquipment respectively.
            case "gloves":
                title.GetComponent<TextMeshProUGUI>().text = "Gloves";
                for (int i = 0; i < startStatsManager.instance.gloves.Length; i++)
                {
                    thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.gloves[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.gloves[i].info;
                    thisSpawnedButton.GetComponent<menuItems>().disabled = !startStatsManager.instance.gloves[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "gloves";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().loadoutOverlay = gameObject;
                    if (i == myGameManager.selectedGloves)
                    {
                        thisSpawnedButton.GetComponent<menuItems>().selected = true;
                        GetComponent<setSelectedGameObject>().selectThisGameObject(thisSpawnedButton);
                        selectedPrevious = true;
                    }
                }
                if (!selectedPrevious)
                {
                    listContent.transform.GetChild(0).GetComponent<menuItems>().selected = true;
                    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);
                }
                listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90 * startStatsManager.instance.gloves.Length - 10);
                break;
            case "boots":
                title.GetComponent<TextMeshProUGUI>().text = "Boots";
                for (int i = 0; i < startStatsManager.instance.boots.Length; i++)
                {
                    thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.boots[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.boots[i].info;
                    thisSpawnedButton.GetComponent<menuItems>().disabled = !startStatsManager.instance.boots[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "boots";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().loadoutOverlay = gameObject;
                    if (i == myGameManager.selectedBoots)
                    {
                        thisSpawnedButton.GetComponent<menuItems>().selected = true;
                        GetComponent<setSelectedGameObject>().selectThisGameObject(thisSpawnedButton);
                        selectedPrevious = true;
                    }
                }
                if (!selectedPrevious)
                {
                    listContent.transform.GetChild(0).GetComponent<menuItems>().selected = true;
                    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);
                }
                listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90 * startStatsManager.instance.boots.Length - 10);
                break;
            case "equipment":
                title.GetComponent<TextMeshProUGUI>().text = "Equipment";
                for (int i = 0; i < startStatsManager.instance.equipment.Length; i++)
                {
                    thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.equipment[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = startStatsManager.instance.equipment[i].info;
                    thisSpawnedButton.GetComponent<menuItems>().disabled = !startStatsManager.instance.equipment[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "equipment";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().loadoutOverlay = gameObject;
                    if (i == myGameManager.selectedEquipment)
                    {
                        thisSpawnedButton.GetComponent<menuItems>().selected = true;
                        GetComponent<setSelectedGameObject>().selectThisGameObject(thisSpawnedButton);
                        selectedPrevious = true;
                    }
                }
                if (!selectedPrevious)
                {
                    listContent.transform.GetChild(0).GetComponent<menuItems>().selected = true;
                    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);
                }
                listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90 * startStatsManager.instance.equipment.Length - 10);
                break;
            // Weapons come from weaponManager and are matched against selectedWeapon.
            case "weapon":
                title.GetComponent<TextMeshProUGUI>().text = "Weapon";
                for (int i = 0; i < weaponManager.instance.weapons.Length; i++)
                {
                    thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);
                    thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -90 * i, 0);
                    thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = weaponManager.instance.weapons[i].name;
                    thisSpawnedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = weaponManager.instance.weapons[i].info;
                    thisSpawnedButton.GetComponent<menuItems>().disabled = !weaponManager.instance.weapons[i].selectable;
                    thisSpawnedButton.GetComponent<menuItems>().type = "weapon";
                    thisSpawnedButton.GetComponent<menuItems>().value = i;
                    thisSpawnedButton.GetComponent<menuItems>().loadoutOverlay = gameObject;
                    if (i == myGameManager.selectedWeapon)
                    {
                        thisSpawnedButton.GetComponent<menuItems>().selected = true;
                        GetComponent<setSelectedGameObject>().selectThisGameObject(thisSpawnedButton);
                        selectedPrevious = true;
                    }
                }
                if (!selectedPrevious)
                {
                    listContent.transform.GetChild(0).GetComponent<menuItems>().selected = true;
                    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);
                }
                listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90 * weaponManager.instance.weapons.Length - 10);
                break;
        }
        // Fills the detail text for the stored selection once the list is built. setText is
        // public, so it can also run on its own to refresh the text.
        setText();
    }

    /// <summary>
    /// Destroys every child of listContent. Unity's Destroy takes effect after the current frame's
    /// update, so the old children are still present until then.
    /// </summary>
    private void clearScrollView()
    {
        foreach (Transform child in listContent.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Writes the selected entry's name, its description and then its stats, one per line. The
    /// index comes from the game manager's stored selection, not from the list.
    /// </summary>
    public void setText()
    {
        // Each case indexes its array directly with the stored index, so a stored index outside
        // the array's bounds throws here.
        switch(category)
        {
            case "activeItem":
                // The bold tag and the line breaks are TextMeshPro rich text. The first assignment
                // replaces any previous detail text, and every later line appends to it.
                text.GetComponent<TextMeshProUGUI>().text = "<b>" + activeItemsManager.instance.activeItems[myGameManager.selectedActiveItem].name + "</b>\n";
                text.GetComponent<TextMeshProUGUI>().text += activeItemsManager.instance.activeItems[myGameManager.selectedActiveItem].info + "\n";
                break;
            case "class":
                text.GetComponent<TextMeshProUGUI>().text = "<b>" + startStatsManager.instance.startClass[myGameManager.selectedClass].name + "</b>\n";
                text.GetComponent<TextMeshProUGUI>().text += startStatsManager.instance.startClass[myGameManager.selectedClass].info + "\n";
                // Classes, gloves, boots and equipment list each entry of thisStartStatsStats as
                // one printStat line. An entry with an unrecognised stat name adds an empty line.
                for (int i = 0; i < startStatsManager.instance.startClass[myGameManager.selectedClass].thisStartStatsStats.Length; i++)
                {
                    text.GetComponent<TextMeshProUGUI>().text += printStat(startStatsManager.instance.startClass[myGameManager.selectedClass].thisStartStatsStats[i].stat,
                        startStatsManager.instance.startClass[myGameManager.selectedClass].thisStartStatsStats[i].value) + "\n";
                }
                break;
            case "gloves":
                text.GetComponent<TextMeshProUGUI>().text = "<b>" + startStatsManager.instance.gloves[myGameManager.selectedGloves].name + "</b>\n";
                text.GetComponent<TextMeshProUGUI>().text += startStatsManager.instance.gloves[myGameManager.selectedGloves].info + "\n";
                for (int i = 0; i < startStatsManager.instance.gloves[myGameManager.selectedGloves].thisStartStatsStats.Length; i++)
                {
                    text.GetComponent<TextMeshProUGUI>().text += printStat(startStatsManager.instance.gloves[myGameManager.selectedGloves].thisStartStatsStats[i].stat,
                        startStatsManager.instance.gloves[myGameManager.selectedGloves].thisStartStatsStats[i].value) + "\n";
                }
                break;
            case "boots":
                text.GetComponent<TextMeshProUGUI>().text = "<b>" + startStatsManager.instance.boots[myGameManager.selectedBoots].name + "</b>\n";
                text.GetComponent<TextMeshProUGUI>().text += startStatsManager.instance.boots[myGameManager.selectedBoots].info + "\n";
                for (int i = 0; i < startStatsManager.instance.boots[myGameManager.selectedBoots].thisStartStatsStats.Length; i++)
                {
                    text.GetComponent<TextMeshProUGUI>().text += printStat(startStatsManager.instance.boots[myGameManager.selectedBoots].thisStartStatsStats[i].stat,
                        startStatsManager.instance.boots[myGameManager.selectedBoots].thisStartStatsStats[i].value) + "\n";
                }
                break;
            case "equipment":
                text.GetComponent<TextMeshProUGUI>().text = "<b>" + startStatsManager.instance.equipment[myGameManager.selectedEquipment].name + "</b>\n";
                text.GetComponent<TextMeshProUGUI>().text += startStatsManager.instance.equipment[myGameManager.selectedEquipment].info + "\n";
                for (int i = 0; i < startStatsManager.instance.equipment[myGameManager.selectedEquipment].thisStartStatsStats.Length; i++)
                {
                    text.GetComponent<TextMeshProUGUI>().text += printStat(startStatsManager.instance.equipment[myGameManager.selectedEquipment].thisStartStatsStats[i].stat,
                        startStatsManager.instance.equipment[myGameManager.selectedEquipment].thisStartStatsStats[i].value) + "\n";
                }
                break;
            // This is a default branch, not a weapon case, so any category string not matched
            // above shows the stored weapon's details, weapon included.
            default:
                text.GetComponent<TextMeshProUGUI>().text = "<b>" + weaponManager.instance.weapons[myGameManager.selectedWeapon].name + "</b>\n";
                text.GetComponent<TextMeshProUGUI>().text += weaponManager.instance.weapons[myGameManager.selectedWeapon].info + "\n";
                // Only pyro and laser are recognised by name; any other damageType value is
                // labelled Bullet.
                if(weaponManager.instance.weapons[myGameManager.selectedWeapon].damageType == "pyro")
                    text.GetComponent<TextMeshProUGUI>().text += "Damage Type: Pyro\n";
                else if (weaponManager.instance.weapons[myGameManager.selectedWeapon].damageType == "laser")
                    text.GetComponent<TextMeshProUGUI>().text += "Damage Type: Laser\n";
                else
                    text.GetComponent<TextMeshProUGUI>().text += "Damage Type: Bullet\n";

                // Weapon stats are printed as raw values with units appended, not through
                // printStat. Fire rate and reload speed are shown in seconds and accuracy in
                // degrees.
                text.GetComponent<TextMeshProUGUI>().text += "Damage: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].damage + "\n";
                text.GetComponent<TextMeshProUGUI>().text += "Fire rate: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].fireRate + "s\n";
                text.GetComponent<TextMeshProUGUI>().text += "Shot amount: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].shotAmount + "\n";
                text.GetComponent<TextMeshProUGUI>().text += "Accuracy: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].accuracy + "°\n";
                text.GetComponent<TextMeshProUGUI>().text += "Ammo: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].maxAmmo + "\n";
                text.GetComponent<TextMeshProUGUI>().text += "Recoil: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].recoil + "\n";
                text.GetComponent<TextMeshProUGUI>().text += "Reload speed: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].reloadSpeed + "s\n";
                text.GetComponent<TextMeshProUGUI>().text += "Projectile speed: " + weaponManager.instance.weapons[myGameManager.selectedWeapon].projectileSpeed + "\n";
                break;
        }
    }

    /// <summary>
    /// Turns one stat name and value into a display line. Flat stats print the raw value. Ratio
    /// stats are multiplied by 100 and shown as a percentage, so armor 0.5 reads Armor: 50%. A name
    /// not listed returns an empty string.
    /// </summary>
    private string printStat(string stat, float value)
    {
        string printString = "";
        switch (stat)
        {
            case "maxHP":
                printString = "Max HP: " + value;
                break;
            case "healthRegen":
                printString = "Health regen:  " + value + "/s";
                break;
            case "armor":
                printString = "Armor: " + (value * 100) + "%";
                break;
            case "movementSpeed":
                printString = "Movement speed: " + value;
                break;
            case "jumpHeight":
                printString = "Jump height: " + value;
                break;
            case "itemCooldown":
                printString = "Item Cooldown: " + (value * 100) + "%";
                break;
            case "luck":
                printString = "Luck: " + (value * 100) + "%";
                break;
            case "scoreGain":
                printString = "Score gain: " + (value * 100) + "%";
                break;
            // Damage stats come in two forms that share a label. The plain name prints a flat
            // amount and the Boost name prints a percentage, so bulletDmg 5 gives Bullet damage: 5
            // but bulletDmgBoost 0.5 gives Bullet damage: 50%.
            case "bulletDmg":
                printString = "Bullet damage: " + value;
                break;
            case "bulletDmgBoost":
                printString = "Bullet damage: " + (value * 100) + "%";
                break;
            case "pyroDmg":
                printString = "Pyro damage: " + value;
                break;
            case "pyroDmgBoost":
                printString = "Pyro damage: " + (value * 100) + "%";
                break;
            case "laserDmg":
                printString = "Laser damage: " + value;
                break;
            case "laserDmgBoost":
                printString = "Laser damage: " + (value * 100) + "%";
                break;
            // The weapon modifiers from fireRate down to recoil are all shown as percentages,
            // unlike the raw weapon stats that setText prints.
            case "fireRate":
                printString = "Fire rate: " + (value * 100) + "%";
                break;
            case "shotAmount":
                printString = "Shot amount: " + (value * 100) + "%";
                break;
            case "ammo":
                printString = "Ammo: " + (value * 100) + "%";
                break;
            case "reloadSpeed":
                printString = "Reload speed: " + (value * 100) + "%";
                break;
            case "accuracy":
                printString = "Accuracy: " + (value * 100) + "%";
                break;
            case "projectileSpeed":
                printString = "Projectile Speed: " + (value * 100) + "%";
                break;
            case "recoil":
                printString = "Recoil: " + (value * 100) + "%";
                break;
            case "crit":
                printString = "Crit chance: " + (value * 100) + "%";
                break;
            case "critDmg":
                printString = "Crit damage: " + (value * 100) + "%";
                break;
            case "gloating":
                printString = "Gloating: " + (value * 100) + "%";
                break;
            case "shieldBreak":
                printString = "Shield Break: " + (value * 100) + "%";
                break;
        }

        return printString;
    }

    /// <summary>
    /// Unity calls this when the overlay object is deactivated or destroyed, so closing the overlay
    /// saves whatever the game manager holds at that moment. myGameManager must still exist at that
    /// point.
    /// </summary>
    private void OnDisable()
    {
        myGameManager.SaveLoadout();
    }
}
