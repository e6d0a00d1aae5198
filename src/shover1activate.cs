/*
 * Keeps the shover boss hidden until the player enters this trigger, then locks player controls,
 * activates the boss and removes the trigger so this happens once.
 */
using UnityEngine;

public class shover1activate : MonoBehaviour
{
    public GameObject shover;

    public gameManager myGameManager;
    // Start is called before the first frame update
    void Start()
    {
        this.shover.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            this.myGameManager.lockPlayerControls = true;
            this.shover.SetActive(true);
            Destroy(this.gameObject);
        }
    }
}
