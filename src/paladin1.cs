using UnityEngine;

public class paladin1 : MonoBehaviour
{
    // ============================================================
    // [01] Variables
    // ============================================================

    // [01] Private Variables
    private bool newAction = true;
    /// <summary>
    /// Sign of direction is the next facing and heading; each turn writes it to localScale.x and
    /// then flips it, so the sprite scale is always the old value.
    /// </summary>
    private float direction = -1f;
    private float speed = 30f;
    private float collisionDamage = 10f;
    private float fireDamage = 10f;
    private float fireRate = 0.25f;
    private float projectileSpeed = 15f;
    private float accuracy = 5f;
    private Vector3 pushForce = new Vector3(20f, 30f, 0);
    private bool bPushPlayer = false;
    private int directionCount = 0;
    private float timer = 0f;
    /// <summary>
    /// Seconds for a move to ramp from 0 to full speed; at 30 speed, 1.5 s into a charge gives 15
    /// units per second.
    /// </summary>
    private float lerpTimerMax = 3f;
    private bool bTurn = false;
    private int bulletCount = 0;
    private float alpha = 0f;
    private float curAlpha = 0f;
    /// <summary>
    /// Lets the boss tooltip be added only once, on the first active frame.
    /// </summary>
    private bool firstActivation = true;

    // [02] Public Variables
    public GameObject bossContainer;
    public GameObject paladin;
    public Sprite paladin2;
    public GameObject gun;
    public GameObject firePoint;
    public GameObject targetPoint;
    public GameObject bullet;
    public GameObject groundCheck;
    public GameObject frontCheck;
    public gameManager myGameManager;

    // [03] Other Variables
    private Rigidbody2D thisRigidbody;
    /// <summary>
    /// Chosen as "1" or "2" only when a new action starts; it picks the action pool below.
    /// </summary>
    private string phase;
    private int action;
    private int[] possibleActions;
    private Vector3 move;
    private float stopTimer;
    private float pastHealth;
    /// <summary>
    /// Latched true once phase 2 starts, so healing back above a third of health never returns to
    /// phase 1.
    /// </summary>
    private bool phase2;
    private Vector3 explosionPositionRnd;
    private Vector2 gameObjectSize;
    private float audiovolume;
    private AudioManager audioManager;

    // ============================================================
    // [02] Functions
    // ============================================================
    /*[01] chargeLeftRight() - Paladin charges left and right until he reaches either the left
    or right edge of the screen.*/
    private void chargeLeftRight()
    {
        // directionCount counts edge turns; at 2 a random stop time runs, and 3 is the stop state
        // that ends the action.
        if (directionCount < 3)
        {
            // && binds tighter than ||, so the bTurn guard only holds back the front check; a
            // ground check still turns him every frame it reports an edge.
            if (groundCheck.GetComponent<groundCheck>().bTurn || frontCheck.GetComponent<frontCheck>().bTurn && !bTurn)
            {//Changing direction when he reaches an edge of the screen.
                bTurn = true;
                gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
                direction *= -1;
                timer = 0;
                directionCount++;
                stopTimer = Random.Range(1f, lerpTimerMax);
            }

            move.x = direction * Mathf.Lerp(0, speed, timer / (lerpTimerMax));
            // bTurn blocks repeat front-check turns for half a second after a turn, so one wall
            // contact turns him once.
            if (timer > 0.5f) {
                bTurn = false;
            }

            // After the second turn he runs a random 1 to 3 seconds on, then stops.
            if (directionCount == 2 && timer > stopTimer) {
                directionCount = 3;
                timer = 0;
            }
        }
        //stop after two changes in direction.
        if (directionCount == 3)
            {
            move.x = 0;
            if (timer > 1f)
            {
                newAction = true;
                directionCount = 0;
                timer = 0f;
                bTurn = false;
            }
        }
        // Increment comes last, so a timer reset this frame starts the next frame from exactly
        // zero.
        timer += Time.deltaTime;
    }

    /*[02] reposition() - Paladin will run from one side of the arena to the other. */
    private void reposition()
    {
        // Runs before the start step, so hitting an edge ends the action this frame and turns him;
        // no new run starts, so the next action begins with directionCount 0.
        if( groundCheck.GetComponent<groundCheck>().bTurn || frontCheck.GetComponent<frontCheck>().bTurn)
        {//When he reaches the edge he will turn around and can start a new action.
            move.x = 0;
            newAction = true;
            directionCount = 0;
            timer = 0f;
            bTurn = false;
            //Turn around.
            gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
            direction *= -1;
        }
        // Turning at the start means each reposition heads opposite to the last facing.
        if (directionCount == 0 && !newAction)
        {//Begins runing.
            directionCount = 1;
            gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
            direction *= -1;
            timer = 0;
        }
        if (directionCount == 1)
        {//Charging
            move.x = direction * Mathf.Lerp(0, speed, timer / (lerpTimerMax));
            if (timer > 1f)
            {
                directionCount = 2;
                timer = 0;
            }
        }
        //Stop after charging for a second.
        if (directionCount == 2)
        {//Stop
            move.x = 0;
            if (timer > 1f)
            {
                newAction = true;
                directionCount = 0;
                timer = 0f;
                bTurn = false;
            }
        }
        timer += Time.deltaTime;

    }

    /*[03] shootCircle() - Bullets spread in a circle around paladin.*/
    private void shootCircle() {
        //shoot 16 bullets.
        if(bulletCount < 16)
        {
            if (timer > fireRate)
            {
                //Set targetAlpha close to the previous fired bullet.
                timer = 0;
                // Each shot aims 13 degrees further clockwise: bullet 0 at 0, bullet 15 at -195.
                alpha = -13f * bulletCount;
                // Lerp starts from the gun's current angle, so the gun sweeps over fireRate
                // seconds to the new target between shots.
                curAlpha = gun.transform.localEulerAngles.z;    //curAlpha set to gun's angle.
                bulletCount++;
                //Shoot bullet.
                GameObject prefabBullet = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation);
                prefabBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                prefabBullet.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
                prefabBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                prefabBullet.GetComponent<shootBullet>().accuracy = accuracy;
                prefabBullet.GetComponent<bullet>().damage = fireDamage;
                prefabBullet.GetComponent<bullet>().shooterTag = "Enemy";
                //Sound
                audiovolume = (20 - myGameManager.playerDistance(gameObject.transform.position)) / 20;
                if (audiovolume < 0) {
                    audiovolume = 0;
                }
                audioManager.Play("enemy-shoot1", audiovolume);
            }
        }
        //Set rotation back to 0 for a smooth animation at the end.
        if(bulletCount == 16)
        {
            timer = 0;
            bulletCount++;

            alpha = 0f;
            // Starting the return lerp from -180 makes the gun swing a half turn back to 0 over
            // fireRate seconds.
            curAlpha = -180f;
        }
        if (bulletCount == 17 && timer > 1.5f)
        {
            newAction = true;
            bulletCount = 0;
            timer = 0;
            curAlpha = 0f;
        }
        //Rotate gun stylishly.
        gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(curAlpha, alpha, timer / (fireRate)));
        timer += Time.deltaTime;
    }

    /*[04] shootTarget() - Shoots bullets at the player. */
    private void shootTarget()
    {
        //Boss turns to player.

        if (!bTurn)
        {
            // bTurn makes the facing check run once per action; he faces left only if he was
            // facing right.
            bTurn = true;
            //if playerPos is left of the boss, change direction as boss cannot rotate.
            if (direction > 0)
            {//moving to the right
                gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
                direction *= -1;
            }
        }
        //Calculate angle required to shoot at player. (same function as shootBullet).
        Vector3 firePos = firePoint.transform.position;
        Vector3 player = myGameManager.playerPos;
        float xDif = firePos.x - player.x;
        float yDif = firePos.y - player.y;
        //Angle = atan(xDif/yDif);
        alpha = Mathf.Atan(xDif / yDif);
        // Radians to degrees.
        alpha *= 57.29578F;
        if (xDif < 0 && yDif < 0)
        {
            alpha = -90 - alpha;
        }//left up, 4th quad
        else if (xDif < 0 && yDif > 0)
        {
            alpha = 90 - alpha;
        }//left down, 3rd quad
        else if (xDif > 0 && yDif < 0)
        {
            alpha = -90 - alpha;
        }//right up, 1st quad
        else
        {
            alpha = 90 - alpha;
        }//right down 2nd quad

        curAlpha = gun.transform.localEulerAngles.z;
        // After the third shot the gun eases back to 0 over the remaining 1.5 s.
        if (bulletCount >= 3)
        {
            alpha = 0;
        }
        // curAlpha is reread every frame, so this acts as an easing chase toward alpha, not a
        // fixed-length lerp.
        gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(curAlpha, alpha, timer / (1.5f)));

        if (bulletCount < 3)
        {
            //Shoot at fireRate intervals for 3 times.
            if (timer > fireRate)
            {
                bulletCount++;
                timer = 0;
                //Shoot bullet.
                GameObject prefabBullet = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation);
                prefabBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                prefabBullet.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
                prefabBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                prefabBullet.GetComponent<shootBullet>().accuracy = accuracy;
                prefabBullet.GetComponent<bullet>().damage = fireDamage;
                prefabBullet.GetComponent<bullet>().shooterTag = "Enemy";
                //Sound
                audiovolume = (20 - myGameManager.playerDistance(gameObject.transform.position)) / 20;
                if (audiovolume < 0) {
                    audiovolume = 0;
                }
                audioManager.Play("enemy-shoot1", audiovolume);
            }
        }

        
        // The last shot resets timer, so the action ends 1.5 s after the third shot.
        if(timer > 1.5f)
        {
            newAction = true;
            bulletCount = 0;
            timer = 0f;
            bTurn = false;
        }

        timer += Time.deltaTime;
    }

    /*[05] chargePlayer() - Paladin charges at the player. */
    private void chargePlayer()
    {
        //Act just like chargeLeftRight() but charge for a shorter time.
        if (groundCheck.GetComponent<groundCheck>().bTurn || frontCheck.GetComponent<frontCheck>().bTurn)
        {//Changing direction when he reaches an edge of the screen.
            move.x = 0;
            newAction = true;
            directionCount = 0;
            timer = 0f;
            bTurn = false;
            //Turn around.
            gameObject.transform.localScale = new Vector3(direction, 1f, 1f);
            direction *= -1;
        }

        if (directionCount == 0)
        {
            // Charges for 2 s, ramping over lerpTimerMax, so he reaches two thirds of full speed
            // at most.
            move.x = direction * Mathf.Lerp(0, speed, timer / (lerpTimerMax));
            if (timer > 2f)
            {
                directionCount = 1;
                timer = 0;
            }
        }
        //stop after charging.
        if (directionCount == 1)
        {
            move.x = 0;
            if (timer > 1f)
            {
                newAction = true;
                directionCount = 0;
                timer = 0f;
                bTurn = false;
            }
        }
        timer += Time.deltaTime;
    }

    /*[06] heal() - Paladin heals every 0.5 seconds. Stops when his health has been restored or he has been attacked.*/
    private void heal() {
        // bTurn marks healing as finished; after that, a 1 s pause runs before the next action.
        if (!bTurn) {
            if(timer > 0.5f) {
                timer = 0;
                // 5 health every half second.
                paladin.GetComponent<enemyHP>().healEnemy(5);
            }

            // pastHealth is the health saved at the end of the previous Update, so any drop since
            // then counts as a hit.
            if (paladin.GetComponent<enemyHP>().curHealth < pastHealth) {
                bTurn = true;
                timer = 0;
            }

            // Stops once health is back at a third, the same line that splits the phases.
            if (paladin.GetComponent<enemyHP>().curHealth >= paladin.GetComponent<enemyHP>().health / 3) {
                bTurn = true;
                timer = 0;
            }
        }
        if(bTurn && timer > 1) {
            newAction = true;
            bTurn = false;
            timer = 0;
        }

        timer += Time.deltaTime;
    }

    /*[07] idle () - Idle for half a second. */
    private void idle() {
        if(timer > 0.5f) {
            newAction = true;
            timer = 0;
        }
        timer += Time.deltaTime;
    }

    /// <summary>
    /// Runs once, at the first new action chosen at or below a third of health.
    /// </summary>
    private void triggerPhase2() {
        phase2 = true;
        if (paladin.GetComponent<enemyHP>().explosion) //Boss Death animations.
        {
            // Nine explosions at random points within the sprite bounds, scaled by the transform.
            for (int i = 0; i < 9; i++)
            {//Draw explosions all over the object.
                gameObjectSize = new Vector2(
                    paladin.GetComponent<SpriteRenderer>().size.x * transform.localScale.x,
                    paladin.GetComponent<SpriteRenderer>().size.y * transform.localScale.y);   //Vector to determine the bounds of the object.
                gameObjectSize /= 2;
                //Calculation explosion position with a random off-set.
                explosionPositionRnd = transform.position;
                explosionPositionRnd.x += Random.Range(-1 * gameObjectSize.x, gameObjectSize.x);
                explosionPositionRnd.y += Random.Range(-1 * gameObjectSize.y, gameObjectSize.y);
                //Creating explosion with a random rotation
                Instantiate(paladin.GetComponent<enemyHP>().explosion, explosionPositionRnd, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            }
        }

        // Volume falls off linearly to 0 at 20 units from the player: at 5 units it is 0.75.
        audiovolume = (20 - myGameManager.playerDistance(gameObject.transform.position)) / 20;
        if (audiovolume < 0) {
            audiovolume = 0;
        }
        audioManager.Play("explosion1", audiovolume);

        gun.SetActive(false);   //Removes gun and its ability to shoot.
        paladin.GetComponent<SpriteRenderer>().sprite = paladin2;   //Swaps sprite to a phase 2 sprite template.
        // Phase 2 charges are 1.5 times faster.
        speed = 45f;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the charging actions (1, 2, 5) do contact damage.
        if (action == 1 || action == 2 || action == 5)
        {
            //Charge into player and damages them.
            if (collision.gameObject.tag == "Player" && frontCheck.GetComponent<frontCheck>().bPlayer == true && !bPushPlayer)
            {//Player hasn't been pushed yet.
                //Damages player.
                collision.gameObject.GetComponent<playerHP>().setHP(-1 * collisionDamage, false);
                //Pushes player
                if (direction == -1)
                {//going right, push ot the right
                    collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * -1, pushForce.y, pushForce.z));
                }
                else
                {//going left, push ot the left
                    collision.gameObject.GetComponent<playercontroller>().pushPlayer(pushForce);
                }
                // One hit per contact; cleared only when the player leaves the collision.
                bPushPlayer = true;
            }
        }

    }

    private void OnCollisionExit2D(Collision2D collision)
    {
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
        audioManager = AudioManager.instance;
    }

    private void Update()
    {
        // The boss does nothing until the player is inside the boss container and the game is not
        // paused.
        if (!bossContainer.GetComponent<colliderCheck>().bPlayer || myGameManager.isPaused)
        {
            return;
        }

        if(firstActivation) {
            myGameManager.tooltips.Add("Boss Paladin");
            firstActivation = false;
        }

        if (newAction)
        {//Must wait for one action to end before starting a new one.
            newAction = false;
            // health / 3 is the phase threshold; integer division applies if health is an int.
            if (paladin.GetComponent<enemyHP>().curHealth > paladin.GetComponent<enemyHP>().health / 3 && !phase2)
            {//PHASE 1
                phase = "1";
            }
            else
            {//PHASE 2
                phase = "2";
                if (!phase2)
                {
                    triggerPhase2();
                }
            }

            //Set your action to be a random action from the action pool.
            if (phase == "1")
            {
                possibleActions = new int[] { 1, 2, 3, 4, 7};
            }
            else
            {
                possibleActions = new int[] { 1, 2, 5, 6, 7 };
            }
            //Action has to wait for each other action to be completed.
            action = possibleActions[Random.Range(0, 5)];
        }

        switch (action)
        {
            case 1:
                chargeLeftRight();
                break;
            case 2:
                reposition();
                break;
            case 3:
                shootCircle();
                break;
            case 4:
                shootTarget();
                break;
            case 5:
                chargePlayer();
                break;
            case 6:
                heal();
                break;
            case 7:
                idle();
                break;
        }

        // Saved after the action runs so heal() compares with the previous frame next time.
        pastHealth = paladin.GetComponent<enemyHP>().curHealth;
    }

    private void FixedUpdate()
    {
        if (!bossContainer.GetComponent<colliderCheck>().bPlayer || myGameManager.isPaused)
        {
            return;
        }

        // A dead boss stops moving but Update still runs its actions.
        if(paladin.GetComponent<enemyHP>().curHealth <= 0)
        {
            return;
        }
        // move is in units per second, so it is scaled by the fixed step.
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
