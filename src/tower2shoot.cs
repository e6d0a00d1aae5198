/*
 * Drives a gun turret in one of two modes chosen by bShootAuto. In auto mode the gun sweeps from 0
 * to -90 degrees over 2 s, sweeps back, and fires every 0.5 s on the outward sweep. Otherwise it
 * turns toward the player while playerCheck sees them, fires every 2.5 s, and may fire one extra
 * shot after taking damage. Update resets the shared countdown, runs the mode, stores health and
 * advances the timers, so both modes see the reset on the same frame.
 */
using UnityEngine;

public class tower2shoot : MonoBehaviour
{
    //enemy stats
    float fireRate = 2.5f;
    float projectileSpeed = 15f;
    float accuracy = 5f;
    float damage = 10f;

    float timeCounter = 0f;
    /// <summary>
    /// End angle of the auto sweep, in degrees.
    /// </summary>
    float angle = -90f;

    /// <summary>
    /// True while the auto sweep returns toward 0; no shots fire then.
    /// </summary>
    bool bAngleReload = false;
    float angleTimer = 0f;
    float angleTimerMax = 2f;
    float angleTimerPercentage = 0f;

    /// <summary>
    /// Seconds of turning since the gun was last within 1 degree of its aim, divided by
    /// lerpTimerMax to give the LerpAngle fraction.
    /// </summary>
    float lerpTimer = 0f;
    float lerpTimerMax = 0.5f;
    float lerpTimerPercentage = 0f;

    //range
    public GameObject enemy;
    /// <summary>
    /// Health at the end of the previous Update, compared to detect damage.
    /// </summary>
    float health;
    public GameObject gun;
    public GameObject playerCheck;
    public GameObject firePoint;
    public GameObject targetPoint;
    public GameObject bullet;
    public bool bShootAuto;
    /// <summary>
    /// Counts down from 1.5 once damage sets off a retaliation shot.
    /// </summary>
    float revengeTimer = 0f;

    AudioManager audioManager;
    float audiovolume;

    public gameManager myGameManager;

    private void shootDirected()
    {
        if (playerCheck.GetComponent<playerCheck>().bPlayerDetected)
        {
            Vector3 firePointPos = firePoint.transform.position;
            Vector3 playerPos = myGameManager.playerPos;

            float deltaX = firePointPos.x - playerPos.x;
            float deltaY = firePointPos.y - playerPos.y;

            // The offset runs from the player to the fire point. The arctangent of dx/dy plus a
            // per-quadrant offset gives the z angle. A player straight below (dx 0, dy 4) gives 0,
            // which becomes -90.
            float angleRadian = Mathf.Atan(deltaX / deltaY);
            float angleDegrees = angleRadian * (180f / Mathf.PI);
            if (deltaX < 0f && deltaY < 0f)
            {
                angleDegrees = -90f + angleDegrees;
            }
            else if (deltaX < 0f && deltaY > 0f)
            {
                angleDegrees = -90f - angleDegrees;
            }
            else if (deltaX > 0f && deltaY < 0f)
            {
                angleDegrees = -90f - angleDegrees;
            }
            else
            {
                angleDegrees -= 90f;
            }

            // localEulerAngles gives 0 to 360 while the target can be negative. LerpAngle and
            // DeltaAngle take the short way around, so the gun does not swing through a full turn.
            float priorRotation = gun.transform.localEulerAngles.z;

            // Each frame lerps from the current rotation with a growing fraction, so the gun
            // closes in quickly. LerpAngle clamps the fraction at 1, so 0.5 s after lerpTimer was
            // cleared it lands on the aim.
            lerpTimerPercentage = lerpTimer / lerpTimerMax;
            gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(priorRotation, angleDegrees, lerpTimerPercentage));

            float angleDelta = Mathf.DeltaAngle(priorRotation, angleDegrees);
            if (Mathf.Abs(angleDelta) < 1f)
            {
                lerpTimer = 0f;
            }

            // Random.Range(1f, 10f) above 9 is about a 1 in 9 chance on each frame whose health
            // differs from the last. It applies only when no retaliation is counting down.
            if (enemy.GetComponent<enemyHP>().curHealth != health && Random.Range(1f, 10f) > 9f && revengeTimer <= 0f)
            {
                revengeTimer = 1.5f;
            }


            // Fires on the reload frame, or on the frame the revenge timer passes 1, half a second
            // after it started.
            if (timeCounter == fireRate || (revengeTimer > 1f && revengeTimer - Time.deltaTime <= 1f))
            {
                GameObject newBullet = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation);
                newBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                newBullet.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
                newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                newBullet.GetComponent<shootBullet>().accuracy = accuracy;
                newBullet.GetComponent<bullet>().damage = damage;
                newBullet.GetComponent<bullet>().shooterTag = "Enemy";

                audiovolume = (20f - myGameManager.playerDistance(transform.position)) / 20f;
                if (audiovolume < 0f)
                {
                    audiovolume = 0f;
                }

                audioManager.Play("enemy-shoot1", audiovolume);
            }

            // revengeTimer runs down only while the player is detected.
            revengeTimer -= Time.deltaTime;
        }
    }

    void shootAngle()
    {
        // The fraction is taken before angleTimer moves, so the gun lags one frame; angleTimer 1
        // gives -45 degrees.
        angleTimerPercentage = angleTimer / angleTimerMax;

        if (bAngleReload)
        {
            if (angleTimer < 0f)
            {
                angleTimer = 0f;
                bAngleReload = false;
            }
            else
            {
                angleTimer -= Time.deltaTime;
            }
        }
        else
        {
            // Overshoot is clamped back to angleTimerMax when the sweep turns.
            if (angleTimer > (angleTimerMax))
            {
                angleTimer = angleTimerMax;
                bAngleReload = true;
            }
            else
            {
                angleTimer += Time.deltaTime;
            }
        }

        gun.transform.localRotation = Quaternion.Euler(0, 0, angle * angleTimerPercentage);

        // Shots come only on the 2 s outward sweep, about four per cycle at the 0.5 s auto rate.
        if (!bAngleReload)
        {
            if (timeCounter == fireRate)
            {
                GameObject newBullet = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation);
                newBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                newBullet.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
                newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                newBullet.GetComponent<shootBullet>().accuracy = accuracy;
                newBullet.GetComponent<bullet>().damage = damage;
                newBullet.GetComponent<bullet>().shooterTag = "Enemy";

                audiovolume = (20f - myGameManager.playerDistance(transform.position)) / 20f;
                if (audiovolume < 0f)
                {
                    audiovolume = 0f;
                }

                audioManager.Play("enemy-shoot1", audiovolume);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Auto mode fires five times as often as directed mode.
        if (bShootAuto)
        {
            fireRate = 0.5f;
        }

        audioManager = AudioManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        // Reset to exactly fireRate so the equality tests in both modes hold on this frame only.
        // timeCounter starts at 0, so the first reset comes on the second active frame.
        if (timeCounter < 0f)
        {
            timeCounter = fireRate;
        }

        if (bShootAuto)
        {
            shootAngle();
        }
        else
        {
            shootDirected();
        }

        // Stored after the mode runs, so next frame's damage check compares against this frame.
        health = enemy.GetComponent<enemyHP>().curHealth;

        timeCounter -= Time.deltaTime;
        lerpTimer += Time.deltaTime;
    }
}
