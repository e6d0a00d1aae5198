/*
 * Shows the game manager's score as plain text when the object starts.
 */
using UnityEngine;
using TMPro;

public class gameOverScore : MonoBehaviour
{
  public gameManager myGameManager;

  void Start()
  {
    GetComponent<TextMeshProUGUI>().text = myGameManager.score.ToString();
  }
}
