/*
 * A ground enemy that walks back and forth on a Rigidbody2D, fires a volley of four bullets on a
 * randomized timer, and damages and knocks back the player on contact. Update runs the volley
 * timer and reacts to health changes, while FixedUpdate turns at edges and moves the body. Both
 * stop while the game is paused or the player is more than 100 units away. The direction field is
 * shared by walking, turning and the push direction on collision.
 */
using UnityEngine;

public class porcupine1 : MonoBehaviour
{
    // ============================================================
    // [01] Variables
    // ============================================================

    // [01] Private Variables
    private float fireRate = 1.5f;
    private float timeCounter = 0;
    private float projectileSpeed = 15f;
    private float accuracy = 0f;
    private float damage = 10f;
    private float startShooting;
    private float fireRateRnd;
    private Vector3 spawnPoint;
    private Vector3 targetPoint;
    private float audiovolume;
    private Vector3 move;
    private bool bPushPlayer = false;
    private float direction = -1f;
    private Vector3 pushForce = new Vector3(30f, 20f, 0f);
    private float speed = 4;
    private Rigidbody2D thisRigidbody;
    private float health;
    /// <summary>
    /// Cooldown for the hit reaction, which only runs while this is negative; it starts at 0, so
    /// the first active frame cannot react.
    /// </summary>
    private float revengeTimer;

    // [02] Public Variables
    public GameObject enemy;
    public gameManager myGameManager;
    public GameObject groundCheck;
    public GameObject frontCheck;
    public GameObject playerCheck;
    public GameObject bullet;
    /// <summary>
    /// Paired by index with targetPoints; shoot reads entries 0 to 3 of both arrays, so all four
    /// must be assigned.
    /// </summary>
    public GameObject[] firePoints = new GameObject[4];
    public GameObject[] targetPoints = new GameObject[4];

    // [03] Other Variables
    private Vector3[] firePos = new Vector3[4];
    private Quaternion[] fireRot = new Quaternion[4];
    private Vector3[] targetPos = new Vector3[4];

    // ============================================================
    // [02] Functions
    // ============================================================
    private void shoot()
    {
        //Find firepoint positions.
        for (int i = 0; i < 4; i++)
        {
            firePos[i] = firePoints[i].transform.position;
            fireRot[i] = firePoints[i].transform.rotation;
            targetPos[i] = targetPoints[i].transform.position;
            spawnPoint = firePos[i];
            targetPoint = targetPos[i];

            // One bullet per fire point, aimed from that point toward its matching target point
            // with accuracy 0.
            GameObject prefabBullet = Instantiate(bullet, firePos[i], fireRot[i]);


            prefabBullet.GetComponent<shootBullet>().spawnPoint = spawnPoint;
            prefabBullet.GetComponent<shootBullet>().targetPoint = targetPoint;
            prefabBullet.GetComponent<shootBullet>().speed = projectileSpeed;
            prefabBullet.GetComponent<shootBullet>().accuracy = accuracy;
            prefabBullet.GetComponent<bullet>().damage = damage;
            prefabBullet.GetComponent<bullet>().shooterTag = "Enemy";

            // Volume falls linearly with distance: at 5 units it is (20 - 5) / 20 = 0.75, and at
            // 20 or more it is 0 after the clamp. It plays once per bullet, so four times per
            // volley.
            audiovolume = (20 - myGameManager.playerDistance(gameObject.transform.position)) / 20;
            if (audiovolume < 0) {
                audiovolume = 0;
            }
            AudioManager.instance.Play("enemy-shoot1", audiovolume);
        }
    }

    private void moveX() {
        if(groundCheck.GetComponent<groundCheck>().bTurn || frontCheck.GetComponent<frontCheck>().bTurn) {
            turn();
        }

        move.x = direction * speed;
    }

    private void turn() {
        // Scale x takes the current direction before it flips, so a turn from -1 leaves scale x at
        // -1 and direction at 1.
        gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
        direction *= -1;
    }

    /// <summary>
    /// Damage and push happen once per contact, and only when frontCheck reports the player;
    /// bPushPlayer blocks repeats until OnCollisionExit2D clears it.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //Damage player on contact and push player back.
        if (collision.gameObject.tag == "Player" && frontCheck.GetComponent<frontCheck>().bPlayer == true && !bPushPlayer)
        {
            //Damages player.
            collision.gameObject.GetComponent<playerHP>().setHP(-1 * damage, false);
            //Pushes player
            if (direction == -1)
            {//going right, push ot the right
                // Direction -1 gives a push of (-30, 20), and direction 1 gives (30, 20).
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * -1, pushForce.y, pushForce.z));
            }
            else
            {//going left, push ot the left
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(pushForce);
            }

            bPushPlayer = true;
        }

    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        //Sets to false when player is no longer in contact.
        if (collision.gameObject.tag == "Player")
        {
            bPushPlayer = false;
        }
    }
    // ============================================================
    // [03] Unity Functions
    // ============================================================
    private void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();

        //Start will start shootings at different times.
        startShooting = Random.Range(0f, fireRate);
        // The random start offset, from 0 to 1.5, staggers the first volley between instances.
        timeCounter = startShooting;
        fireRateRnd = fireRate + Random.Range(0f, .5f);
    }

    private void Update()
    {
        //If player too far away disable update
        if (myGameManager.playerDistance(gameObject.transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }
        else {
            //shoot() automatically.
            if (timeCounter < 0)
            {
                // Each new cycle lasts 1.5 to 2.5 seconds.
                fireRateRnd = fireRate + Random.Range(0f, 1f);
                timeCounter = fireRateRnd;
            }
            // Exact equality holds only in the frame right after the reset above, because the
            // decrement comes later in this Update, so each cycle fires one volley. The value from
            // Start almost never matches, so the first volley waits for the first reset.
            if (timeCounter == fireRateRnd)
            {
                this.shoot();
            }

            //Move if hit
            if(enemy.GetComponent<enemyHP>().curHealth != health) {
                float chance = Random.Range(0f, 1f);
                if(chance < 0.2f && revengeTimer < 0) {
                    chance = Random.Range(0f, 1f);
                    if(chance < 0.33f) {
                        turn();
                    }
                    timeCounter -= Random.Range(.5f, 1.5f);
                    revengeTimer = 1.5f;
                }
            }
            health = enemy.GetComponent<enemyHP>().curHealth;
            timeCounter -= Time.deltaTime;
            revengeTimer -= Time.deltaTime;
        }
    }

    private void FixedUpdate()
    {
        //If player too far away disable update
        if (myGameManager.playerDistance(gameObject.transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }
        else {
            //If dead cannot move.
            if (enemy.GetComponent<enemyHP>().curHealth <= 0)
            {
                return;
            }

            // moveX turns before it sets move, so the frame that reaches an edge already moves
            // away from it.
            moveX();
            thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
        }
    }
}
