using UnityEngine;

/// <summary>
/// On the player: pushes and recoil are added to the Rigidbody2D's velocity, and the position is
/// written to gameManager every frame for the enemies' playerDistance and aim.
/// </summary>
public class playercontroller : MonoBehaviour
{
    public gameManager myGameManager;

    public void pushPlayer(Vector3 force)
    {
        GetComponent<Rigidbody2D>().velocity += new Vector2(force.x, force.y);
    }

    public void setRecoil(Vector3 recoil)
    {
        GetComponent<Rigidbody2D>().velocity += new Vector2(recoil.x, recoil.y);
    }

    // Update is called once per frame
    void Update()
    {
        myGameManager.playerPos = transform.position;
    }
}
