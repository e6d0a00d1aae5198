using UnityEngine;

/// <summary>
/// Trigger sensor that reports touching ground, enemies and the player. Overlaps are counted per
/// tag, so leaving one collider while still touching another keeps the flag.
/// </summary>
public class colliderCheck : MonoBehaviour
{
    public bool bGround = false;
    public bool bEnemy = false;
    public bool bPlayer = false;

    private int countGround;
    private int countEnemy;
    private int countPlayer;

    void OnTriggerEnter2D (Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Ground")) {
            bGround = true;
            countGround++;
        }

        if(collider.gameObject.CompareTag("Enemy")) {
            bEnemy = true;
            countEnemy++;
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

        if(collider.gameObject.CompareTag("Enemy")) {
            countEnemy--;
            if(countEnemy < 1)
                bEnemy = false;
        }

        if(collider.gameObject.CompareTag("Player")) {
            countPlayer--;
            if(countPlayer < 1)
                bPlayer = false;
        }
    }
}
