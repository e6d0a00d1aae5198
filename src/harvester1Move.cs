/*
 * Walks a ground enemy left and right, turning at ledges and walls. It speeds up while the player
 * is in range and for a short time after it takes damage. Update reads health and player detection
 * and sets the boost flags. FixedUpdate turns those flags into horizontal motion through moveX and
 * MovePosition. Touching the player from the front deals damage and pushes the player once per
 * contact.
 */
using UnityEngine;

public class harvester1Move : MonoBehaviour
{
    public GameObject enemy;
    public GameObject groundCheck;
    public GameObject frontCheck;
    public GameObject playerCheck;
    public gameManager myGameManager;

    private Rigidbody2D thisRigidbody;
    private float health;
    private Vector3 move;

    private float damage = 10;
    private float speed = 5.0f;
    private float boostedSpeed = 15.0f;
    private float direction = -1;
    private bool boostedPlayer = false;
    private bool boostedFlee = false;
    private bool boostedTimer = false;
    private float boostTimer = 0;
    private float boostTimerMax = 0.5f;
    private float lerpTimer = 0;
    private float lerpTimerMax = 0.25f;
    private float lerpTimerPercentage = 0;

    private void moveX()
    {
        // The scale takes the old direction before the flip, so scale x ends up opposite to the
        // new direction of travel.
        if (groundCheck.GetComponent<groundCheck>().bTurn || frontCheck.GetComponent<frontCheck>().bTurn)
        {
            gameObject.transform.localScale = new Vector3(direction, 1, 1);
            direction *= -1;
        }

        // The lerpTimer ratio ramps speed from 5 to 15 over 0.25 s. Mathf.Lerp clamps ratios above
        // 1, so speed holds at 15 until both boosts end and lerpTimer resets.
        if (boostedFlee || boostedPlayer)
        { 
            lerpTimerPercentage = lerpTimer / lerpTimerMax;
            move.x = direction * Mathf.Lerp(speed, boostedSpeed, lerpTimerPercentage);
            lerpTimer += Time.fixedDeltaTime;
        }
        else
        {
            move.x = direction * speed;
            lerpTimer = 0;
        }
    }

    Vector3 pushForce = new Vector3(30, 20, 0);
    bool bPushPlayer = false;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && frontCheck.GetComponent<frontCheck>().bPlayer && bPushPlayer == false)
        {
            collision.gameObject.GetComponent<playerHP>().setHP(-1 * damage, false);
            // While moving left (direction -1) the push is (-30, 20), so the player is thrown the
            // way the harvester travels.
            if (direction == -1)
            {
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * -1, pushForce.y, pushForce.z));
            }
            else
            {
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(pushForce);
            }
            
            // This blocks further hits until OnCollisionExit2D sees the player leave.
            bPushPlayer = true;
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            bPushPlayer = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        // The health it starts with, so the first frame sees no change.
        health = enemy.GetComponent<enemyHP>().health;
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }
        // Any change in curHealth since the last frame counts as a hit, and each hit restarts the
        // flee boost timer from zero.
        if (! (enemy.GetComponent<enemyHP>().curHealth == health))
        {
            boostedFlee = true;

            boostedTimer = true;
            boostTimer = 0;
        }
        if (boostedTimer)
        {
            // The timer uses Time.deltaTime, so the flee boost lasts just over 0.5 s of frame time
            // after the latest hit.
            if (boostTimer > boostTimerMax)
            {
                boostedFlee = false;
                boostedTimer = false;
            }
            boostTimer += Time.deltaTime;
        }
        health = enemy.GetComponent<enemyHP>().curHealth;
        
        boostedPlayer = this.playerCheck.GetComponent<playerCheck>().bPlayerDetected;
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }
        // At zero health the harvester stops moving, but Update still keeps its flags current.
        if (enemy.GetComponent<enemyHP>().curHealth <= 0)
        {
            return;
        }

        moveX();
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
