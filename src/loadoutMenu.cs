/*
 * Labels the loadout buttons with the names of the selected weapon, active item, class, gloves,
 * boots and equipment. Each name is read from its manager singleton using the index stored on the
 * game manager. A slot whose selected entry is not selectable shows the name at index 0. OnEnable
 * only reloads the saved loadout; the labels change only when setButtonText is called.
 */
using UnityEngine;

public class loadoutMenu : MonoBehaviour
{
  public gameManager myGameManager;
  public GameObject spawnButton;

  public GameObject weaponText;
  public GameObject activeItemText;
  public GameObject classText;
  public GameObject glovesText;
  public GameObject bootsText;
  public GameObject equipmentText;

  public void setButtonText()
  {
    // The stored index is used directly, so it must lie inside each array. Entry 0 is the fallback
    // for an unselectable choice.
    if (weaponManager.instance.weapons[myGameManager.selectedWeapon].selectable)
    {
      weaponText.GetComponent<TMPro.TextMeshProUGUI>().text = weaponManager.instance.weapons[myGameManager.selectedWeapon].name;
    }
    else
    {
      weaponText.GetComponent<TMPro.TextMeshProUGUI>().text = weaponManager.instance.weapons[0].name;
    }

    if (activeItemsManager.instance.activeItems[myGameManager.selectedActiveItem].selectable)
    {
      activeItemText.GetComponent<TMPro.TextMeshProUGUI>().text = activeItemsManager.instance.activeItems[myGameManager.selectedActiveItem].name;
    }
    else
    {
      activeItemText.GetComponent<TMPro.TextMeshProUGUI>().text = activeItemsManager.instance.activeItems[0].name;
    }

    if (startStatsManager.instance.startClass[myGameManager.selectedClass].selectable)
    {
      classText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.startClass[myGameManager.selectedClass].name;
    }
    else
    {
      classText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.startClass[0].name;
    }

    if (startStatsManager.instance.gloves[myGameManager.selectedGloves].selectable)
    {
      glovesText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.gloves[myGameManager.selectedGloves].name;
    }
    else
    {
      glovesText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.gloves[0].name;
    }

    if (startStatsManager.instance.boots[myGameManager.selectedBoots].selectable)
    {
      bootsText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.boots[myGameManager.selectedBoots].name;
    }
    else
    {
      bootsText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.boots[0].name;
    }

    if (startStatsManager.instance.equipment[myGameManager.selectedEquipment].selectable)
    {
      equipmentText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.equipment[myGameManager.selectedEquipment].name;
    }
    else
    {
      equipmentText.GetComponent<TMPro.TextMeshProUGUI>().text = startStatsManager.instance.equipment[0].name;
    }
  }

  void OnEnable()
  {
    // Reloads the saved selection indices each time the menu opens.
    myGameManager.LoadLoadout();
  }
}
