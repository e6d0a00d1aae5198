/*
 * Each frame, unless the game manager reports pause or game over, turns the sprite to face left or
 * right and records the facing in bRight. Facing left is a 180 degree rotation about Y. Aim mode 0
 * compares the mouse with the player's screen position, and modes 1 and 2 read a raw horizontal
 * axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerdirection : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject sprite;
    public bool bRight = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(myGameManager.isPaused || myGameManager.isGameOver)
            return;
        
        if(myGameManager.AimMode == 0) {
            var playerScreenPoint = Camera.main.WorldToScreenPoint( gameObject.transform.position );

            if(Input.mousePosition.x < playerScreenPoint.x) {
                sprite.transform.rotation = Quaternion.Euler( 0, 180, 0 );
                bRight = false;
            }
            else {
                sprite.transform.rotation = Quaternion.Euler( 0, 0, 0 );
                bRight = true;
            }
        }
        else if(myGameManager.AimMode == 1 || myGameManager.AimMode == 2) {
            // Mode 1 reads the aim axis and mode 2 the movement axis. A zero reading keeps the
            // previous facing.
            string hAxis = "AimHorizontal";

            if(myGameManager.AimMode == 2) {
                hAxis = "Horizontal";
            }

            if(Input.GetAxisRaw( hAxis ) > 0) {
                sprite.transform.rotation = Quaternion.Euler( 0, 0, 0 );
                bRight = true;
            }
            else if(Input.GetAxisRaw( hAxis ) < 0) {
                sprite.transform.rotation = Quaternion.Euler( 0, 180, 0 );
                bRight = false;
            }
        }
    }
}
