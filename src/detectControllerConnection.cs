using UnityEngine;

/// <summary>
/// Updates the controller flag every frame, so connecting or removing a gamepad takes effect
/// without a restart.
/// </summary>
public class detectControllerConnection : MonoBehaviour
{
  public gameManager myGameManager;

  bool controllerConnected = false;

  void Update()
  {
    controllerConnected = false;

    // if some joystick connected (always length 0 or more)
    if (Input.GetJoystickNames().Length > 0)
    { 
      // go through the entire array
      foreach (string joystick in Input.GetJoystickNames())
      {
        // Disconnected pads can remain in the list as empty names, so only non-empty names count.
        if (joystick != "") 
        {
          controllerConnected = true;
        }
      }    
    }

    if (controllerConnected)
    {
      myGameManager.controllerConnected = true;
    }
    else
    {
      myGameManager.controllerConnected = false;
    }
  }
}
