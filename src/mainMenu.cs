/*
 * Clears the game manager's loading flag once the main menu starts.
 */
using UnityEngine;

public class mainMenu : MonoBehaviour
{
    public gameManager myGameManager;

    void Start()
    {
        myGameManager.isLoading = false;
    }
}
