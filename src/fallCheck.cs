using UnityEngine;

/// <summary>
/// Trigger sensor under or beside a falling object: bGround while it touches ground, bPlayer while
/// it touches the player. Overlaps are counted so one collider leaving keeps the flag.
/// </summary>
public class fallCheck : MonoBehaviour
{
    public bool bGround = false;
    public bool bPlayer = false;

    private int countGround;
    private int countPlayer;

    void OnTriggerEnter2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground")) {
            bGround = true;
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
                bGround = false;
        }

        if(collider.gameObject.CompareTag("Player")) {
            countPlayer--;
            if(countPlayer < 1)
                bPlayer = false;
        }
    }
}
