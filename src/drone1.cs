/*
 * Runs a hovering drone that sways and aims a gun at the player. FixedUpdate builds a sway
 * velocity in moveIdle, zeroes any axis blocked by a side trigger in moveCheckTrigger, then moves
 * the Rigidbody2D. Update counts the fire timer down and calls shootDirected, which turns the gun
 * toward myGameManager.playerPos while playerCheck sees the player, and fires a configured bullet.
 * Both skip while paused or more than 100 units from the player.
 */
using UnityEngine;

public class drone1 : MonoBehaviour
{
    public GameObject gun;
    public GameObject playerCheck;
    public GameObject firePoint;
    public GameObject targetPoint;
    public GameObject bullet;
    public GameObject triggerTop;
    public GameObject triggerBottom;
    public GameObject triggerLeft;
    public GameObject triggerRight;

    public gameManager myGameManager;

    float speedX = 4f;
    float speedY = 2f;
    float idleTimeOut = 2f;
    float fireRate = 2f;
    float projectileSpeed = 15;
    float accuracy = 5;
    float damage = 10;

    Rigidbody2D thisRigidbody;
    Vector3 move;
    float idleCounter = 0;
    float shootCounter = 0f;
    float lerpTimer = 0f;
    float lerpTimerMax = 0.5f;
    float lerpTimerPercentage = 0f;

    AudioManager audioManager;

    float audiovolume;

    void moveIdle()
    {

        // Every 2 seconds speedX flips sign and the phase restarts. Across a phase, x comes from
        // EaseInOutQuart between 0 and speedX, and y runs linearly from -2 to 2; one second into
        // the phase, y is 0.
        if(idleCounter > idleTimeOut)
        {
            speedX = speedX * -1;
            idleCounter = 0;
        }

        move = new Vector3(
            globalFunctions.EaseInOutQuart(0, speedX, idleCounter / idleTimeOut),
            Mathf.Lerp(-1 * speedY, speedY, idleCounter / idleTimeOut),
            0);

        idleCounter += Time.fixedDeltaTime;
    }

    void moveCheckTrigger()
    {
        // A blocked trigger cancels only motion heading into it, so the drone can still move away
        // from that side.
        if(move.y > 0 && triggerTop.GetComponent<frontCheck>().bTurn)
        {
            move.y = 0;
        }

        if (move.y < 0 &&  triggerBottom.GetComponent<frontCheck>().bTurn)
        {
            move.y = 0;
        }

        if (move.x < 0 && triggerLeft.GetComponent<frontCheck>().bTurn)
        {
            move.x = 0;
        }

        if (move.x > 0 && triggerRight.GetComponent<frontCheck>().bTurn)
        {
            move.x = 0;
        }
    }

    void shootDirected()
    {
        if (this.playerCheck.GetComponent<playerCheck>().bPlayerDetected)
        {
            Vector3 start = firePoint.transform.position;
            Vector3 target = myGameManager.playerPos;
            // Turns the offset into a gun angle in degrees, where 57.29578 is degrees per radian.
            // For example, side -1 and above 1 give an atan of -45, which is negated to 45; side
            // -1 and above -1 give 180 - 45 = 135.
            float side = start.x - target.x;
            float above = start.y - target.y;
            float tanAlpha = Mathf.Atan(side / above);
            tanAlpha = tanAlpha * 57.29578f;

            if (side < 0 && above < 0)
            {
                tanAlpha = 180 - (tanAlpha);
            }
            else if (side < 0 && above > 0)
            {
                tanAlpha = -1 * tanAlpha;
            }
            else if (side > 0 && above < 0)
            {
                tanAlpha = 180 - (tanAlpha);
            }
            else
            {
                tanAlpha = -1 * tanAlpha;
            }

            float gunRotation = gun.transform.localEulerAngles.z;

            lerpTimerPercentage = lerpTimer / lerpTimerMax;
            // The gun turns a fraction lerpTimer / 0.5 of the remaining angle each frame.
            // lerpTimer resets once the signed difference drops below 1 degree.
            gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(gunRotation, tanAlpha, lerpTimerPercentage));

            if (Mathf.DeltaAngle(gunRotation, tanAlpha) < 1)
            {
                lerpTimer = 0;
            }


            // Update sets shootCounter to exactly fireRate on the frame after the countdown dips
            // below zero, so shots come about every 2 seconds. A cycle whose reset frame lacks the
            // player fires nothing.
            if (shootCounter == fireRate)
            {
                GameObject bullet2;
                bullet2 = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation);

                // The bullet aims at targetPoint, not at the player position the gun turns toward.
                bullet2.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                bullet2.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
                bullet2.GetComponent<shootBullet>().speed = projectileSpeed;
                bullet2.GetComponent<shootBullet>().accuracy = accuracy;

                bullet2.GetComponent<bullet>().damage = damage;
                bullet2.GetComponent<bullet>().shooterTag = "Enemy";

                audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
                if(audiovolume < 0){ audiovolume = 0; }
                audioManager.Play("enemy-shoot1", audiovolume);
            }
        }
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        audioManager = AudioManager.instance;
        // About half the time, the sway starts toward negative x.
        if(Random.value > 0.5f){
            speedX = speedX * -1;
        }
    }

    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused)
        {
            return;
        }
        if (shootCounter < 0)
        {
            shootCounter = fireRate;
        }

        shootDirected();


        shootCounter -= Time.deltaTime;
        lerpTimer += Time.deltaTime;
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused)
        {
            return;
        }
        moveIdle();
        moveCheckTrigger();

        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
