/*
 * Bobs a 2D body up and down around its start height while the player is within 100 units and the
 * game is not paused, setting its position through Rigidbody2D.MovePosition on each physics step.
 */
using UnityEngine;

public class droneHover1 : MonoBehaviour
{
    public gameManager myGameManager;

    private Rigidbody2D thisRigidbody;
    private Vector3 move;

    private float height;

    public float heightLimit = 0.5f;
    private float velocity = 0.5f;
    private string direction = "up";

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }
        if (direction == "up")
        {
            velocity = Mathf.Abs(velocity);
        }
        else
        { 
            velocity = Mathf.Abs(velocity) * -1;
        }


        // height holds the offset from the start, not a world position. direction flips only after
        // height passes ±heightLimit, so each swing overshoots by one step. With both values at
        // 0.5, a half swing takes about two seconds.
        height += velocity * Time.fixedDeltaTime;

        if (height > heightLimit)
        {
            direction = "down";
        }
        else if (height < heightLimit * -1)
        {
            direction = "up";
        }

        move = new Vector3(0, velocity, 0);
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
