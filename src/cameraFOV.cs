using UnityEngine;

/// <summary>
/// On the MainCamera: the view size follows the FOV setting; Start applies the saved value when a
/// level opens.
/// </summary>
public class cameraFOV : MonoBehaviour
{
    public gameManager myGameManager;

    public void setFOV()
    {
        GetComponent<Camera>().orthographicSize = myGameManager.FOV;
    }

    // Start is called before the first frame update
    void Start()
    {
        setFOV();
    }
}
