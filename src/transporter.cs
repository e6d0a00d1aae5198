/*
 * Walks an enemy left and right and knocks the player back on contact. It acts only while the
 * player is within 100 units, the game is not paused and the enemy has health. Update picks the
 * direction and fills move, and FixedUpdate moves the Rigidbody2D by it.
 */
using UnityEngine;

public class transporter : MonoBehaviour
{
    //enemy stats
    public float speed = 6;

    float direction = 1;

    float damage = 10f;
    Vector3 pushForce = new Vector3(15f, 10f, 0f);
    bool bPushPlayer = false;

    //movement
    Rigidbody2D thisRigidbody;

    Vector3 move;
    float timer;
    /// <summary>
    /// Blocks another turn for 0.5 s after one, so a sensor that stays set for a few frames turns
    /// the enemy only once.
    /// </summary>
    bool switched = false;

    //lightair range
    public GameObject bodyCollider;
    public GameObject groundCollider;

    public gameManager myGameManager;

    void moveX()
    {
        // Turns at a ledge, where the ground sensor finds no ground, or when the body sensor
        // touches another enemy or ground. Setting x scale to the direction mirrors the sprite,
        // and y and z scale are set to 1.
        if ((!groundCollider.GetComponent<colliderCheck>().bGround || (bodyCollider.GetComponent<colliderCheck>().bEnemy) || bodyCollider.GetComponent<colliderCheck>().bGround) && !switched)
        {
            direction = direction * -1;
            gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
            switched = true;
            timer = 0f;
        }

        move.x = direction*speed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // bPushPlayer limits the hit to once per contact; it clears when the player's collision
        // ends.
        if (collision.gameObject.tag == "Player" && bodyCollider.GetComponent<colliderCheck>().bPlayer && !bPushPlayer)
        {
            collision.gameObject.GetComponent<playerHP>().setHP(-1f * damage, false);

            // The push follows the travel direction: when moving left, the player is thrown with
            // (-15, 10).
            if (direction == -1)
            {
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * (-1), pushForce.y, pushForce.z));
            }
            else
            {
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(pushForce);
            }
            bPushPlayer = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            bPushPlayer = false;
        }
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        if (GetComponent<enemyHP>().curHealth <= 0f)
        {
            return;
        }

        moveX();

        // timer counts from the last turn; after 0.5 s, turning is allowed again.
        if (timer > 0.5f)
        {
            switched = false;
        }
        timer += Time.deltaTime;
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        if (GetComponent<enemyHP>().curHealth <= 0f)
        {
            return;
        }

        // At speed 6 and a 0.02 s physics step, this moves 0.12 units per step.
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);

    }
}
