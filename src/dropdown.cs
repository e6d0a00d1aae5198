/*
 * Links a TMP_Dropdown to one game-manager setting. The type string decides which stored value
 * Start copies into the dropdown. The matching setter writes the chosen index back and saves the
 * settings. setScreen also applies the window mode, and setUIColor refreshes the player's HP
 * display when a player is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class dropdown : MonoBehaviour
{
  public gameManager myGameManager;
  public string type;
  public GameObject player;

  private AudioManager audioManager;

  public void setUIColor()
  {
    myGameManager.UIColor = GetComponent<TMP_Dropdown>().value;
    myGameManager.SaveSettings();

    // player is optional, so menus without one skip the HP refresh.
    if (player != null)
    {
      player.GetComponent<playerHP>().setMaxHP();
    }
  }

  public void setScreen()
  {
    myGameManager.Screen = GetComponent<TMP_Dropdown>().value;

    // Index 0 is exclusive fullscreen, 1 is a fullscreen window, 2 is a maximized window and 3 is
    // windowed. Any other index is stored but leaves the mode unchanged.
    switch (myGameManager.Screen)
    {
      case 0:
        Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        break;
      case 1:
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        break;
      case 2:
        Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
        break;
      case 3:
        Screen.fullScreenMode = FullScreenMode.Windowed;
        break;
    }

    myGameManager.SaveSettings();
  }

  public void setAimMode()
  {
    myGameManager.AimMode = GetComponent<TMP_Dropdown>().value;

    myGameManager.SaveSettings();
  }

  public void setJumpMode()
  {
    myGameManager.JumpMode = GetComponent<TMP_Dropdown>().value;

    myGameManager.SaveSettings();
  }

  public void clickSound()
  {
    audioManager.Play("button1");
  }

  public void hoverSound()
  {
    audioManager.Play("button-hover1");
  }

  private void Start()
  {
    audioManager = AudioManager.instance;

    // An unrecognised type leaves the dropdown at its designer-set value.
    if (type == "UIColor")
    {
      GetComponent<TMP_Dropdown>().value = myGameManager.UIColor;
    }

    if (type == "Screen")
    {
      GetComponent<TMP_Dropdown>().value = myGameManager.Screen;
    }

    if (type == "AimMode")
    {
      GetComponent<TMP_Dropdown>().value = myGameManager.AimMode;
    }

    if (type == "JumpMode")
    {
      GetComponent<TMP_Dropdown>().value = myGameManager.JumpMode;
    }
  }
}
