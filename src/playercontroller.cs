using UnityEngine;

/// <summary>
/// On the player: pushes and recoil are added to the Rigidbody2D's velocity, the position is
/// written to gameManager every frame for the enemies' playerDistance and aim, and the fire arm
/// turns toward the aim.
/// </summary>
public class playercontroller : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject fireArm;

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

        if (myGameManager.isGameOver || myGameManager.lockPlayerControls || myGameManager.isPaused)
            return;

        // Mouse aim points at the cursor's world point; stick aim along the axes shoot.cs reads,
        // and a stick at rest keeps the last direction.
        Vector3 aim = Vector3.zero;
        if (myGameManager.AimMode == 0) {
            aim = Camera.main.ScreenToWorldPoint(Input.mousePosition) - fireArm.transform.position;
        } else if (myGameManager.AimMode == 1) {
            aim = new Vector3(Input.GetAxisRaw("AimHorizontal"), Input.GetAxisRaw("AimVertical"), 0);
        } else if (myGameManager.AimMode == 2) {
            aim = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0);
        }

        if (aim.x != 0 || aim.y != 0)
            fireArm.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg);
    }
}
