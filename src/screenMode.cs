/*
 * Applies the game manager's Screen setting to Unity's fullscreen mode. Values 0 to 3 map to the
 * four modes below; any other value leaves the current mode unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class screenMode : MonoBehaviour
{
    public gameManager myGameManager;

    /// <summary>
    /// Runs in Awake, so the mode is applied before any Start method runs.
    /// </summary>
    private void Awake()
    {
        switch (myGameManager.Screen)
        {
            case 0: // Fullscreen
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                break;
            case 1: // Windowed Fullscreen
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                break;
            case 2: // Maximized Window
                Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
                break;
            case 3: // Windowed
                Screen.fullScreenMode = FullScreenMode.Windowed;
                break;
        }
    }
}
