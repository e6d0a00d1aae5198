using UnityEngine;

/// <summary>
/// Trigger sensor in front of an enemy: bTurn while it touches ground (a wall ahead), bPlayer
/// while it touches the player. Overlaps are counted so one collider leaving keeps the flag.
/// </summary>
public class frontCheck : MonoBehaviour
{
    public bool bTurn = false;
    public bool bPlayer = false;

    private int countGround;
    private int countPlayer;

    void OnTriggerEnter2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground")) {
            bTurn = true;
            countGround++;
        }

        if(collider.gameObject.CompareTag("Player")) {
            bPlayer = true;
            countPlayer++;
        }
    }

    void OnTriggerExit2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground")) {
            countGround--;
            if(countGround < 1)
                bTurn = false;
        }

        if(collider.gameObject.CompareTag("Player")) {
            countPlayer--;
            if(countPlayer < 1)
                bPlayer = false;
        }
    }
}
