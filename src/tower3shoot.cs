/*
 * Aims a gun at the player and fires bursts of five shots, one second apart, while playerCheck
 * sees the player. timeCounter times both the 2.5 s gap and the 1 s shot spacing. Update refills
 * it with burstRateStacking in burst mode and with fireRate otherwise. shootDirected starts a
 * burst on a fireRate refill and fires on each burstRateStacking refill.
 */
using UnityEngine;

public class tower3shoot : MonoBehaviour
{
    //enemy stats
    float fireRate = 2.5f;
    float projectileSpeed = 15f;
    float accuracy = 5f;
    float damage = 10f;

    float timeCounter = 0f;

    float burstRate = 1f;
    float burstRateStacking;
    bool burstMode = false;
    int bulletCount = 0;

    float lerpTimer = 0f;
    float lerpTimerMax = 0.5f;
    float lerpTimerPercentage = 0f;

    //range
    public GameObject gun;
    public GameObject playerCheck;
    public GameObject firePoint;
    public GameObject targetPoint;
    public GameObject bullet;

    AudioManager audioManager;
    float audiovolume;

    public gameManager myGameManager;

    private void shootDirected()
    {
        // While the player is unseen, no burst starts or ends and no shot fires, but Update keeps
        // cycling the counter.
        if (playerCheck.GetComponent<playerCheck>().bPlayerDetected)
        {
            Vector3 firePointPos = firePoint.transform.position;
            Vector3 playerPos = myGameManager.playerPos;

            float deltaX = firePointPos.x - playerPos.x;
            float deltaY = firePointPos.y - playerPos.y;

            // Same aim math as tower2shoot's shootDirected: the arctangent of dx/dy with
            // per-quadrant offsets, then a LerpAngle turn that reaches the aim within 0.5 s of
            // lerpTimer being cleared.
            float angleRadian = Mathf.Atan(deltaX/deltaY);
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

            float priorRotation = gun.transform.localEulerAngles.z;

            lerpTimerPercentage = lerpTimer / lerpTimerMax;
            gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(priorRotation, angleDegrees, lerpTimerPercentage));

            float angleDelta = Mathf.DeltaAngle(priorRotation, angleDegrees);
            if (Mathf.Abs(angleDelta) < 1f)
            {
                lerpTimer = 0f;
            }

            // Only the refill frame can reach fireRate, since the counter otherwise only falls.
            // Starting a burst does not fire; the first shot comes when the counter next empties,
            // 2.5 s later.
            if (timeCounter >= fireRate)
            {
                burstMode = true;
                bulletCount = 0;
                burstRateStacking = burstRate;
            }


            // Exact match with the value Update just refilled. burstRateStacking stays at
            // burstRate, 1 s, so shots come one second apart.
            if (timeCounter == burstRateStacking && burstMode)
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

                bulletCount++;
            }

            // After the fifth shot the counter still holds 1 s and then refills to fireRate, so
            // the next burst's first shot comes 3.5 s after this one.
            if (bulletCount >= 5)
            {
                burstMode = false;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        audioManager = AudioManager.instance;
        // Set here so the first Update's refill and the burst checks have a value.
        burstRateStacking = burstRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        // The refill depends on burstMode, which shootDirected turns on at the fireRate refill and
        // off after five shots.
        if (burstMode)
        {
            if (timeCounter < 0f)
            {
                timeCounter = burstRateStacking;
            }
        }
        else
        {
            if (timeCounter < 0f)
            {
                timeCounter = fireRate;
            }
        }

        shootDirected();

        timeCounter -= Time.deltaTime;
        lerpTimer += Time.deltaTime;
    }
}
