using UnityEngine;

/// <summary>
/// Trigger sensor below the front of an enemy: bTurn once it touches no ground, i.e. the floor
/// ahead has ended. It starts false, so an enemy standing on ground does not turn in the fixed
/// steps before physics reports the ground; only leaving the last ground collider sets it.
/// </summary>
public class groundCheck : MonoBehaviour
{
    public bool bTurn = false;

    private int countGround;

    void OnTriggerEnter2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground")) {
            bTurn = false;
            countGround++;
        }
    }

    void OnTriggerExit2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground")) {
            countGround--;
            if(countGround < 1)
                bTurn = true;
        }
    }
}
