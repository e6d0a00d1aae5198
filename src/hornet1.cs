/*
 * Flies an enemy back and forth horizontally and shoots while the player is detected. FixedUpdate
 * runs moveX. If the far front check sees a wall or the player, the hornet slows to a stop and
 * reverses. If the close check sees one, it reverses at once. Either way it then accelerates back
 * to full speed. Update runs shoot, which fires every 0.35 s. Both stop when the player is beyond
 * 100 units or the game is paused, and movement also stops at zero health.
 */
using UnityEngine;

public class hornet1 : MonoBehaviour
{
    public GameObject enemy;
    public GameObject firePoint;
    public GameObject targetPoint;
    public GameObject frontCheck;
    public GameObject closeFrontCheck;
    public GameObject playerCheck;

    public GameObject bullet;
    public gameManager myGameManager;

    private Rigidbody2D thisRigidbody;
    private Vector3 move;

    private float speed = 15f;
    private float direction = -1;
    private bool bTurn = false;
    private bool bAccelerate = false;
    private float lerpTimer = 0;
    private float lerpTimerMax = 1f;
    private float lerpTimerPercentage = 0;
    private bool bShoot = false;
    private float fireRate = 0.35f;
    private float projectileSpeed = 15f;
    private float accuracy = 0f;
    private float damage = 10;
    private float timeCounter = 0;

    AudioManager audioManager;
    float audiovolume;

    private void moveX()
    {

        if (this.frontCheck.GetComponent<frontCheck>().bTurn || this.frontCheck.GetComponent<frontCheck>().bPlayer)
        {
            bTurn = true;
        }
        // The close check overrides a slowdown already in progress: it flips at once and restarts
        // acceleration from zero speed.
        if (closeFrontCheck.GetComponent<frontCheck>().bTurn || closeFrontCheck.GetComponent<frontCheck>().bPlayer)
        {
            bTurn = false;
            lerpTimer = 0;
            bAccelerate = true;
            gameObject.transform.localScale = new Vector3(direction, 1, 1);
            direction *= -1;

        }

        if (bTurn)
        {
            // The ratio is taken before the step is added, so the first slowdown step still moves
            // at 15. Speed falls to 0 over lerpTimerMax (1 s), then the hornet flips and speeds
            // back up over another second.
            lerpTimerPercentage = lerpTimer / lerpTimerMax;
            lerpTimer += Time.fixedDeltaTime;
            move.x = direction * Mathf.Lerp(speed, 0, lerpTimerPercentage);
            if (lerpTimerPercentage >= 1)
            {
                bTurn = false;
                bAccelerate = true;
                lerpTimer = 0;
                gameObject.transform.localScale = new Vector3(direction, 1, 1);
                direction *= -1;

            }
        }
        else if (bAccelerate)
        {
            lerpTimerPercentage = lerpTimer / lerpTimerMax;
            lerpTimer += Time.fixedDeltaTime;
            // Once the ratio reaches 1, move.x is back at full speed and the plain cruise branch
            // takes over.
            move.x = direction * Mathf.Lerp(0, speed, lerpTimerPercentage);
            if (lerpTimerPercentage >= 1)
            {
                bAccelerate = false;
                lerpTimer = 0;
            }
        }
        else
        {
            move.x = direction * speed;
        }

    }

    private void shoot()
    {
        if (this.playerCheck.GetComponent<playerCheck>().bPlayerDetected)
        {
            bShoot = true;
        }
        else
        {
            bShoot = false;
            // Holding timeCounter at fireRate while the player is unseen makes the first shot fire
            // on the frame the player is detected.
            timeCounter = fireRate;
        }

        if (bShoot)
        {
            if (timeCounter < 0)
            {
                // Resetting to exactly fireRate lets the equality test fire once. The counter then
                // runs down 0.35 s before the next reset.
                timeCounter = fireRate;
            }

            if (timeCounter == fireRate)
            {
                GameObject newBullet = Instantiate(this.bullet, firePoint.transform.position, firePoint.transform.rotation);

                newBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                newBullet.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
                newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                newBullet.GetComponent<shootBullet>().accuracy = accuracy;
                newBullet.GetComponent<bullet>().damage = damage;
                newBullet.GetComponent<bullet>().shooterTag = "Enemy";
                // Volume is 1 at the hornet and falls linearly to 0 at 20 units.
                audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
                if (audiovolume < 0)
                {
                    audiovolume = 0;
                }
                audioManager.Play("enemy-shoot1", audiovolume);
            }

            timeCounter -= Time.deltaTime;
        }
    }



    // Start is called before the first frame update
    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        audioManager = AudioManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }
        this.shoot();
    }

    private void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }
        if (enemy.GetComponent<enemyHP>().curHealth <= 0)
        {
            return;
        }

        moveX();
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
