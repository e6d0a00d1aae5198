/*
 * Each frame, shows the crosshair container only in aim modes 1 and 2. It swaps the crosshair for
 * the reloading indicator while loading and tints both to the UI color. It also counter-rotates
 * the container against its parent.
 */
using UnityEngine;

public class gamepadCrossHair : MonoBehaviour
{
  public gameManager myGameManager;
  public GameObject container;
  public GameObject crosshair;
  public GameObject reloading;

  void Update()
  {
    if (myGameManager.AimMode == 1 || myGameManager.AimMode == 2)
    {
      container.SetActive(true);
    }
    else
    {
      container.SetActive(false);
    }


    if (myGameManager.isLoading)
    {
      crosshair.SetActive(false);
      reloading.SetActive(true);
    }
    else
    {
      crosshair.SetActive(true);
      reloading.SetActive(false);
    }

    // UIColor values other than 0 and 1 keep whatever tint was set last.
    switch (myGameManager.UIColor)
    {
      case 0:
        crosshair.GetComponent<SpriteRenderer>().color = myGameManager.yellow;
        reloading.GetComponent<SpriteRenderer>().color = myGameManager.yellow;
        break;
      case 1:
        crosshair.GetComponent<SpriteRenderer>().color = myGameManager.green;
        reloading.GetComponent<SpriteRenderer>().color = myGameManager.green;
        break;
    }

    container.transform.rotation = Quaternion.Euler(0f, 0f, transform.parent.rotation.z * -1);
  }
}
