/*
 * Counts overlapping triggers tagged Ground or Enemy, so bCollided stays true while any such
 * collider is still inside.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerTrigger : MonoBehaviour
{
    public bool bCollided = false;
    private int countTriggerMoves;

    void OnTriggerEnter2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground") || collider.gameObject.CompareTag("Enemy")) {
            bCollided = true;
            countTriggerMoves++;
        }
    }

    void OnTriggerExit2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground") || collider.gameObject.CompareTag("Enemy")) {
            countTriggerMoves--;
            // With two grounds overlapping, leaving one keeps the count at 1, so bCollided stays
            // true.
            if(countTriggerMoves < 1)
                bCollided = false;
        }
    }
}
