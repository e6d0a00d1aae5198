/*
 * Flies a rocket and explodes it on ground contact, on touching the opposing side, at zero health,
 * or 3 seconds after launch ends. With targetDirection zero, moveRocket climbs along launchAngle,
 * turns toward target over rotationTimer seconds, then holds that heading. Otherwise, Start aims a
 * straight shot once, and moveRocketToDirection follows it, bending down under gravity. Update
 * checks for destruction and builds move, and FixedUpdate adds a decaying externalForce.
 * myGameManager must be assigned before Start, since the sounds read the player distance.
 */
using UnityEngine;

public class rocket : MonoBehaviour
{
    public string shooterTag = "Enemy";

    public float launchDuration = 0.5f;
    public float launchAngle = 90;
    public float speed = 20;
    public float gravity = 0;
    public float damage = 10;
    public float accuracy;
    public float rotationTimer = 1.5f;
    float gravityCounter = 0;
    public Vector3 target;
    public Vector3 targetDirection = new Vector3(0, 0, 0);
    public Vector3 spawnPoint;
    bool bDestroyed = false;
    public Vector3 externalForce = new Vector3(0, 0, 0);

    bool rotationDirectionSet = false;
    bool rotationInverse = false;

    public GameObject imgObject;
    public GameObject dmgRadius;
    public GameObject explosion;

    public gameManager myGameManager;

    float launchAngleRad;
    float timer = 0;
    Vector3 move = new Vector3(0, 0, 0);

    Rigidbody2D thisRigidbody;

    float finalAlphaRad;

    float audiovolume;

    Vector3 explosionPositionRnd;

    /// <summary>
    /// Ground contact always counts, player contact counts only for enemy rockets, and enemy
    /// contact counts only for player rockets. bDestroyed keeps the explosion to one run, because
    /// Destroy takes effect only at the end of the frame.
    /// </summary>
    void destroyRocket() {
        if ((imgObject.GetComponent<colliderCheck>().bGround ||
            (shooterTag == "Enemy" && imgObject.GetComponent<colliderCheck>().bPlayer) ||
            (shooterTag == "Player" && imgObject.GetComponent<colliderCheck>().bEnemy) ||
            imgObject.GetComponent<rocketHP>().curHealth <= 0 || timer > 3 + launchDuration) && !bDestroyed)
        {


            bDestroyed = true;
            // Six effects are scattered within half the damage collider's radius on each axis,
            // each with a whole-degree spin from 0 to 359.
            float explosionRange = dmgRadius.GetComponent<CircleCollider2D>().radius / 2;

            if (explosion)
            {
                for(int u = 0; u < 6; u++)
                {
                    explosionPositionRnd = transform.position;
                    explosionPositionRnd.x += Random.Range(-1 * explosionRange, 1 * explosionRange);
                    explosionPositionRnd.y += Random.Range(-1 * explosionRange, 1 * explosionRange);

                    Instantiate(explosion, explosionPositionRnd, Quaternion.Euler(0, 0, Random.Range(0, 360)));
                }
            }

                    audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
                    if (audiovolume < 0) { audiovolume = 0; }
                    AudioManager.instance.Play("explosion1", audiovolume);

            if (shooterTag == "Player")
            {
                // Objects in the radius that lack enemyHP are skipped.
                if (dmgRadius.GetComponent<explosionRadius>().enemies.Count > 0)
                {
                    for (int e = 0; e < dmgRadius.GetComponent<explosionRadius>().enemies.Count; e++)
                    {
                        if (dmgRadius.GetComponent<explosionRadius>().enemies[e].GetComponent<enemyHP>())
                        {
                            dmgRadius.GetComponent<explosionRadius>().enemies[e].GetComponent<enemyHP>().damageEnemy(damage);
                        }

                    }
                }
            }

            if(shooterTag == "Enemy"){
                if (dmgRadius.GetComponent<explosionRadius>().players.Count > 0)
                {
                    // Hitting rocketHP can drop another rocket's health to zero; with the default
                    // health of 1 and damage of 10 it does, so that rocket explodes on its next
                    // Update.
                    for (int p = 0; p < dmgRadius.GetComponent<explosionRadius>().players.Count; p++)
                    {
                        if (dmgRadius.GetComponent<explosionRadius>().players[p].GetComponent<playerHP>())
                        {
                            dmgRadius.GetComponent<explosionRadius>().players[p].GetComponent<playerHP>().setHP(-1 * damage, false);
                        }

                        if (dmgRadius.GetComponent<explosionRadius>().players[p].GetComponent<rocketHP>())
                        {
                            dmgRadius.GetComponent<explosionRadius>().players[p].GetComponent<rocketHP>().damageEnemy(damage);
                        }
                    }
                }
            }

            Destroy(gameObject);
        }
    }

    void moveRocket() {
        // In the launch phase, speed rises from 25 percent at timer 0 to full at 0.375 seconds,
        // because Lerp clamps its fraction at 1.
        if (timer < launchDuration)
        {
            float moveX = Mathf.Cos(launchAngleRad);
            float moveY = Mathf.Sin(launchAngleRad);

            moveX = Mathf.Lerp(0, moveX, (timer / 0.5f) + 0.25f);
            moveY = Mathf.Lerp(0, moveY, (timer / 0.5f) + 0.25f);

            move = new Vector3(speed * moveX, speed * moveY, 0);
        }
        else if((timer - launchDuration) / rotationTimer <= 1f)
        {
            // Finds the bearing from the rocket to target, mapping atan into a full-circle angle
            // by sign. For example, a target 1 right and 1 above gives atan 45 and 90 - 45 = 45
            // degrees; 1 left and 1 above gives 90 + 45 = 135.
            ankathete = transform.position.x - target.x;
            gegenkathete = transform.position.y - target.y;

            alphaRad = Mathf.Atan(ankathete / gegenkathete);
            alpha = alphaRad * 57.29578f;

            if(ankathete < 0 && gegenkathete < 0)
            {
                alpha = 90 - alpha;
            }
            else if(ankathete < 0 && gegenkathete > 0)
            {
                alpha = -1 * alpha - 90;
            }else if(ankathete > 0 && gegenkathete < 0)
            {
                alpha = 90 - alpha;
            }
            else
            {
                alpha = -1 * alpha - 90;
            }

            float percentage = (timer - launchDuration) / rotationTimer;
            // On the first turning frame only, it chooses to add 360 when that lands closer to
            // launchAngle, and keeps the choice for the rest of the turn. For example, launchAngle
            // 90 and a bearing of -135 compare 135 against 225, so the bearing becomes 225.
            if (!rotationDirectionSet && Mathf.Abs((alpha + 360) - launchAngle) < Mathf.Abs(alpha - launchAngle))
            {
                rotationInverse = true;
            }

            if (rotationInverse)
            {
                alpha += 360;
            }
            rotationDirectionSet = true;

            // Blends linearly from launchAngle to the bearing; at percentage 0.5, 90 and 45 give
            // 67.5. finalAlphaRad keeps the last heading for the cruise phase.
            alpha = (launchAngle * (1 - percentage)) + (alpha * percentage);
            alphaRad = alpha * Mathf.Deg2Rad;
            finalAlphaRad = alphaRad;

            transform.rotation = Quaternion.Euler(0, 0, alpha);

            float moveX = Mathf.Cos(alphaRad);
            float moveY = Mathf.Sin(alphaRad);

            // This speed ramp reaches full once total flight time passes 0.75 seconds.
            moveX = Mathf.Lerp(0, moveX, (timer / 1f) + 0.25f);
            moveY = Mathf.Lerp(0, moveY, (timer / 1f) + 0.25f);

            move = new Vector3(speed * moveX, speed * moveY, 0);
        }
        else
        {
            // The cruise phase flies straight on the last heading reached while turning.
            float moveX = Mathf.Cos(finalAlphaRad);
            float moveY = Mathf.Sin(finalAlphaRad);

            moveX = Mathf.Lerp(0, moveX, (timer / 1f) + 0.25f);
            moveY = Mathf.Lerp(0, moveY, (timer / 1f) + 0.25f);

            move = new Vector3(speed * moveX, speed * moveY, 0);
        }
    }

    float randomAccuracy;
    float alpha;
    float alphaRad;
    float alphaDeg;
    float ankathete;
    float gegenkathete;
    float smallAnkathete;
    float smallGegenkathete;
    float shootingRotation;

    void initMoveRocketToDirection(){
        // alpha is measured from +y toward +x as atan(dx/dy), plus a random spread of up to
        // accuracy degrees either way, and is split into sin and cos parts of speed. When the
        // target lies below, both parts flip and the sprite uses -90. For example, dx 1 and dy 1
        // give 45 degrees and a rotation of 45.
        smallAnkathete = targetDirection.x - spawnPoint.x;
        smallGegenkathete = targetDirection.y - spawnPoint.y;

        randomAccuracy = Random.Range(-1 * accuracy, accuracy);

        alpha = Mathf.Atan(smallAnkathete / smallGegenkathete);
        alpha = alpha + (Mathf.Deg2Rad * randomAccuracy);
        ankathete = Mathf.Sin(alpha) * speed;
        gegenkathete = Mathf.Cos(alpha) * speed;
        alphaDeg = alpha * 57.29578f;

        if (smallAnkathete <= 0 && smallGegenkathete < 0)
        {
            shootingRotation = -90 - (alphaDeg);

            ankathete *= -1;
            gegenkathete *= -1;

        }
        else if (smallAnkathete <= 0 && smallGegenkathete >= 0)
        {
            shootingRotation = 90 - (alphaDeg);
        }
        else if (smallAnkathete > 0 && smallGegenkathete < 0)
        {
            shootingRotation = -90 - (alphaDeg);

            ankathete *= -1;
            gegenkathete *= -1;
        }
        else if (smallAnkathete > 0 && smallGegenkathete >= 0)
        {
            shootingRotation = 90 - (alphaDeg);
        }

        transform.rotation = Quaternion.Euler(0, 0, shootingRotation);
    }


    void moveRocketToDirection(){
        float moveX = Mathf.Lerp(0, ankathete, (timer / 1f) + 0.25f);
        float moveY = Mathf.Lerp(0, gegenkathete, (timer / 1f) + 0.25f);

        move = new Vector3(moveX, moveY, 0);

        if(gravity > 0){
            // Speed drops by gravity times seconds over 3. Across 3 seconds the sprite tilts up to
            // 90 degrees, scaled down under gravity 20; gravity 10 gives 45. LerpAngle clamps
            // after that.
            move.y -= gravity * (gravityCounter / 3f);
            float rotationSpeed = -90;
            if(gravity < 20){
                rotationSpeed *= gravity / 20;
            }
            if(move.x < 0){
                transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(shootingRotation, shootingRotation - rotationSpeed, (gravityCounter / 3f)));
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(shootingRotation, shootingRotation + rotationSpeed, (gravityCounter / 3f)));
            }
        }

        gravityCounter += Time.deltaTime;
    }

    // Start is called before the first frame update
    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();

        if (launchDuration > 0){
            // A positive launchDuration faces the rocket along launchAngle; otherwise it becomes 0
            // and the launch phase is skipped.
            transform.rotation = Quaternion.Euler(0, 0, launchAngle);
            launchAngleRad = launchAngle * Mathf.Deg2Rad;
        } else {
            launchDuration = 0;
        }

        // Any non-zero targetDirection selects the straight shot, both here and in Update.
        if(targetDirection != new Vector3(0, 0, 0)){
            initMoveRocketToDirection();
        }

            audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
            if(audiovolume < 0){ audiovolume = 0; }
            AudioManager.instance.Play("rocket-launch", audiovolume);




    }

    // Update is called once per frame
    void Update()
    {

        destroyRocket();

        if (targetDirection != new Vector3(0, 0, 0)){
            moveRocketToDirection();
        } else {
            moveRocket();
        }

        timer += Time.deltaTime;
    }

    void FixedUpdate()
    {
        // externalForce shrinks by a factor of 1 - fixedDeltaTime per step, which is 0.98 at the
        // default 0.02 seconds.
        move += externalForce;
        externalForce *= (1 - (1 * Time.fixedDeltaTime));
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }


}
