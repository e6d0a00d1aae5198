using UnityEngine;

/// <summary>
/// Detection range of an enemy: bPlayerDetected while the player is inside, and player holds the
/// player object that entered.
/// </summary>
public class playerCheck : MonoBehaviour
{
    public bool bPlayerDetected = false;
    public GameObject player;

    private int countPlayer;

    void OnTriggerEnter2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Player")) {
            bPlayerDetected = true;
            player = collider.gameObject;
            countPlayer++;
        }
    }

    void OnTriggerExit2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Player")) {
            countPlayer--;
            if(countPlayer < 1)
                bPlayerDetected = false;
        }
    }
}
