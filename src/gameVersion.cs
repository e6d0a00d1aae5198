/*
 * Shows the game manager's gameVersion string in the attached text when the object starts.
 */
using UnityEngine;
using TMPro;

public class gameVersion : MonoBehaviour
{
  public gameManager myGameManager;

  void Start()
  {
    GetComponent<TextMeshProUGUI>().text = myGameManager.gameVersion;
  }
}
