/*
 * Moves an object down at a constant 10 units per second until the colliderCheck beneath it
 * reports ground, an enemy or the player. It does nothing while paused, while more than 100 units
 * from the player, or while its enemyHP health is zero or below.
 */
using UnityEngine;

public class crate1 : MonoBehaviour
{
    public GameObject triggerBottom;
    public gameManager myGameManager;

    float gravity = 10f;
    Rigidbody2D thisRigidbody;
    Vector3 move;

    void fall(){
        if(triggerBottom.GetComponent<colliderCheck>().bGround || triggerBottom.GetComponent<colliderCheck>().bEnemy || triggerBottom.GetComponent<colliderCheck>().bPlayer){
            move = new Vector3(0, 0, 0);
        } else {
            move = new Vector3(0, -1 * gravity, 0);
        }
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused)
        {
            return;
        }
        if(GetComponent<enemyHP>().curHealth <= 0){
            return;
        }
        fall();
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
