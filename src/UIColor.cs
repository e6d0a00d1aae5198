/*
 * Each frame, tints this object's TextMeshPro text with the game manager's yellow when its UIColor
 * is 0 or green when it is 1; any other value leaves the color as it is.
 */
using UnityEngine;
using TMPro;

public class UIColor : MonoBehaviour
{
    public gameManager myGameManager;

    private void Update()
    {
        switch (myGameManager.UIColor)
        {
            case 0:
                GetComponent<TextMeshProUGUI>().color = myGameManager.yellow;
                break;
            case 1:
                GetComponent<TextMeshProUGUI>().color = myGameManager.green;
                break;
        }
    }  
}
