using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss that slides between walls, eases in and out of each move, spawns minions and fires aimed
/// volleys.
/// </summary>
public class queen1 : MonoBehaviour
{
    // ============================================================
    // [01] Variables
    // ============================================================

    // [01] Private Variables
    private Vector3 directionLeft = new Vector3(-1f, 0, 0);
    private Vector3 directionRight = new Vector3(1f, 0, 0);
    /// <summary>
    /// Speed scales, 0 to 1, for each side, from the wall distance.
    /// </summary>
    private float lockLeft = 1f;
    private float lockRight = 1f;
    private float direction = 1f;
    private float speed = 10f;
    private Vector3 move = new Vector3(0, 0, 0);
    private float rotation = 0;
    /// <summary>
    /// Maximum body tilt in degrees at full speed.
    /// </summary>
    private float rotationLimit = 10f;
    private float moveLimit = 0;
    private float timer = 0;
    private float shootTimer = 0f;
    private float shootTimerMax;
    private float fireTimer = 0f;
    private float aimTimer = 0;
    private int shootCounter = 0;
    private int shootDirection = 0;
    private float rotateTimer = 0f;
    private float rotateTimerMax = 0.1f;
    private List<float> anglesLeft = new List<float>();
    private List<float> anglesRight = new List<float>();
    private float damage = 10f;
    private float projectileSpeed = 15f;
    private float accuracy = 0f;
    private float curAngle;
    private bool firstActivation = true;

    // [02] Public Variables
    public GameObject bossContainer;
    public GameObject queen;
    public GameObject bullet;
    public GameObject spawn;
    public GameObject queenchild;
    public GameObject gunLeft;
    public GameObject gunRight;
    public gameManager myGameManager;
    public GameObject[] firePoints = new GameObject[2];
    public GameObject[] targetPoints = new GameObject[2];

    // [03] Other Variables
    private Rigidbody2D thisRigidbody;
    private AudioManager audioManager;
    private float audiovolume;

    // ============================================================
    // [02] Functions
    // ============================================================

    /*[01] checkDistance() - Sends a raycast toward the left and right
    of Queen to determine how far she is from a wall or edge. If that
    distance is less than 7.5 away, then that side locks until the distance
    is more than 7.5.*/
    private void checkDistance()
    {
        //CHECK FOR GROUND ON EITHER SIDE
        if (Physics2D.Raycast(transform.position, directionLeft, 100f, LayerMask.GetMask("Ground")))
        {//Distance from ground on left is limited to 100f.
            // If no ground is hit within 100, the lock keeps its last value.
            RaycastHit2D hitLeft = Physics2D.Raycast(transform.position, directionLeft, 100f, LayerMask.GetMask("Ground"));
            if (hitLeft.distance < 3.5f)
            {//too close, don't move.
                lockLeft = 0f;
            }
            else if (hitLeft.distance < 7.5f)
            {//close, but not too close, interpolates between 0 and 1 with respect to hitLeft.distance;
                // Linear over 3.5 to 7.5: a wall at 5.5 gives 0.5.
                lockLeft = (hitLeft.distance - 3.5f) / 4;
            }
            else
            {
                lockLeft = 1f;
            }
        }
        if (Physics2D.Raycast(transform.position, directionRight, 100f, LayerMask.GetMask("Ground")))
        {//Distance from ground on right is limited to 100f.
            RaycastHit2D hitRight = Physics2D.Raycast(transform.position, directionRight, 100f, LayerMask.GetMask("Ground"));
            if (hitRight.distance < 3.5f)
            {//too close, don't move.
                lockRight = 0f;
            }
            else if (hitRight.distance < 7.5f)
            {//close, but not too close, interpolates between 0 and 1 with respect to hitRight.distance;
                lockRight = (hitRight.distance - 3.5f) / 4;
            }
            else
            {
                lockRight = 1f;
            }
        }
    }

    /*[02] setDirection() - Sets the direction Queen moves. If both directions
    are free, then it moves in a random direction.*/
    private void setDirection()
    {
        // A near wall on the left sends her right, and a near right wall sends her left; the left
        // check goes first.
        if (lockLeft < 1)
        {//Prioritize left.
            direction = 1f;
        }
        else if (lockRight < 1)
        {
            direction = -1f;
        }
        else
        {//Both free, random between left and right.
            if (Random.Range(0, 2) > 0)
            {
                direction = 1f;
            }
            else
            {
                direction = -1f;
            }
        }
    }

    /*[03] moveQueen() - Acts as a bumper car */
    private void moveQueen()
    {
        //Determines to spawn child, do a lerp or move.
        if (timer > moveLimit)
        {//When timer has expired calculate new direction and spawn child.
            timer = 0;
            // Half the moves spawn a child.
            if (Random.Range(0, 2) > 0)
            {
                spawnChild();
            }
        }
        // timer is exactly zero only on the frame after a reset, so direction and length are
        // chosen once per move.
        if (timer == 0)
        {
            setDirection();
            moveLimit = Random.Range(2f, 3f);
        }


        checkDistance();
        //Movement follows a line and slows down when near either edge of the arena.
        if (direction < 0)
        {//Moving left, less than vertical rotation, unlocks as within 7.5 of the ground.
            move = new Vector3(speed * lockLeft * direction, 0, 0);
            // Tilt follows speed and leans against the motion.
            rotation = rotationLimit * lockLeft * direction * -1;
        }
        else
        {
            move = new Vector3(speed * lockRight * direction, 0, 0);
            rotation = rotationLimit * lockRight * direction * -1;
        }

        //do a lerp for the first and last second.
        if (timer < 1)
        {
            // Eases in over the first second and out over the last; a move of 2 s has no
            // full-speed part.
            move.x = globalFunctions.EaseOutCubic(0, move.x, timer / (1));
            rotation = globalFunctions.EaseOutCubic(0, rotation, timer / (1));
        }
        else if (timer > moveLimit - 1)
        {
            move.x = globalFunctions.EaseInCubic(0, move.x, (moveLimit - timer) / (1));
            rotation = globalFunctions.EaseInCubic(0, rotation, (moveLimit - timer) / (1));
        }
    }
    /*[04] spawnChild() - Instantiates a queenchild at its spawn position.*/
    private void spawnChild()
    {
        Instantiate(queenchild, spawn.transform.position, spawn.transform.rotation);
    }
    /*[05] shoot () - Rotates both guns to target the player and shoots
    at intervals */
    private void shoot()
    {
        //Batch of 10 shots resets shootTimer.
        if (shootCounter > 9)
        {//reset timers
            fireTimer = 0;
            shootTimer = 0;
            aimTimer = 0;
            shootCounter = 0;
        }

        // Direction parity picks the starting gun for each volley.
        if(shootTimer == 0) {
            shootTimerMax = Random.Range(1.5f, 2.5f);
            shootDirection = Random.Range(0, 2);
        }

        //wait between 1.5 and 2.5 seconds before shooting
        if (shootTimer > shootTimerMax)
        {
            //Rotate guns to the player.
            rotateGuns();

            if (aimTimer < 0.5f)
            {
                aimTimer += Time.deltaTime;
            }
            else
            {
                //After its guns has been aimed, it will alternate between the left and right firepoint, firing every 0.25f seconds.
                //the alternating is the shootDirection % 2;
                if (fireTimer > 0.25f)
                {
                    //Spawn bullet at fire points.
                    GameObject prefabBullet = Instantiate(bullet, firePoints[shootDirection % 2].transform.position, firePoints[shootDirection % 2].transform.rotation);
                    prefabBullet.GetComponent<shootBullet>().spawnPoint = firePoints[shootDirection % 2].transform.position;
                    prefabBullet.GetComponent<shootBullet>().targetPoint = targetPoints[shootDirection % 2].transform.position;
                    prefabBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                    prefabBullet.GetComponent<shootBullet>().accuracy = accuracy;
                    prefabBullet.GetComponent<bullet>().damage = damage;
                    prefabBullet.GetComponent<bullet>().shooterTag = "Enemy";

                    //Sound
                    audiovolume = (20 - myGameManager.playerDistance(gameObject.transform.position)) / 20;
                    if (audiovolume < 0) {
                        audiovolume = 0;
                    }
                    audioManager.Play("enemy-shoot1", audiovolume);

                    //next shot changes a gun.
                    shootDirection++;
                    //total of 10 shots
                    shootCounter++;
                    fireTimer = 0;
                }
                fireTimer += Time.deltaTime;
            }
        }
    }

    private void rotateGuns()
    {
        Vector3 player = myGameManager.playerPos;
        for (int i = 0; i < 2; i++)
        {
            //Finding the angle between target and gun to determine how to rotate each gun.
            Vector3 firePos = firePoints[i].transform.position;
            float xDif = firePos.x - player.x;
            float yDif = firePos.y - player.y;
            //Angle = atan(xDif/yDif);
            float angle = Mathf.Atan(xDif / yDif);
            angle *= 57.29578F;

            //Find rotation of respect to player. 
            //using directionLeft and directionRight; up is 0 degrees for guns; right is positive rotation, left is negative.
            if (xDif < 0 && yDif < 0)
            {
                // Targets above the boss get a fixed angle, 60 on one side and -60 on the other.
                angle = 60;
            }//left up, 4th quad
            else if (xDif < 0 && yDif > 0)
            {
                angle = -1 * angle;
            }//left down, 3rd quad
            else if (xDif > 0 && yDif < 0)
            {
                angle = -60;
            }//right up, 1st quad
            else
            {
                angle = -1 * angle;
            }//right down 2nd quad


            //Assign angle to the correct gun rotation and limit.
            if (i == 0)
            {
                //Limit aiming for the left gun.
                if (angle < -60)
                {
                    angle = -60f;
                }
                else if (angle > 45f)
                {
                    angle = 45f;
                }
                //Interpolate from anglesLeft[0] to anglesLeft[1] at (rotateTimer / rotateTimerMax).
                gunLeft.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(anglesLeft[0], anglesLeft[1], rotateTimer / (rotateTimerMax)));
            }

            //Assign angle to the correct gun rotation.
            if (i == 1)
            {
                //Limit aiming for the right gun.
                if (angle < -45)
                {
                    angle = -45f;
                }
                else if (angle > 60)
                {
                    angle = 60f;
                }

                gunRight.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(anglesRight[0], anglesRight[1], rotateTimer / (rotateTimerMax)));
            }
            // Advanced once a call, at the left gun, and reset after the right gun, so both guns
            // store a new angle each time it passes rotateTimerMax.
            if (i == 0)
            {
                rotateTimer += Time.deltaTime;
            }
            if (rotateTimer > rotateTimerMax)
            {
                //Blending the new angle with the previous ones to prevent excessive movement.
                if(i == 0) {
                    anglesLeft.Add(angle);
                    // Keeps three entries: oldest dropped, and the new target averaged with the
                    // previous one.
                    anglesLeft.Remove(anglesLeft[0]);
                    anglesLeft[1] = (anglesLeft[1] * .5f) + (anglesLeft[0] * .5f);
                }
                else {
                    anglesRight.Add(angle);
                    anglesRight.Remove(anglesRight[0]);
                    anglesRight[1] = (anglesRight[1] * .5f) + (anglesRight[0] * .5f);
                    rotateTimer = 0;
                }

            }
        }
    }

    // ============================================================
    // [03] Unity Functions
    // ============================================================
    private void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        audioManager = AudioManager.instance;
        curAngle = gunLeft.transform.localEulerAngles.z;
        // Both lists start with three copies of the left gun angle, which rotateGuns needs to
        // index [0] and [1].
        anglesLeft = new List<float>{curAngle, curAngle, curAngle};
        anglesRight = new List<float> {curAngle, curAngle, curAngle};
    }

    private void Update()
    {
        if (!bossContainer.GetComponent<colliderCheck>().bPlayer || myGameManager.isPaused)
        {
            return;
        }
        if(firstActivation) {
            myGameManager.tooltips.Add("Boss Queen");
            firstActivation = false;
        }
        this.moveQueen();
        this.shoot();
        // Timers advance after the actions, so a reset to 0 is seen as 0 next frame.
        timer += Time.deltaTime;
        shootTimer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        if (!bossContainer.GetComponent<colliderCheck>().bPlayer || myGameManager.isPaused)
        {
            return;
        }
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
        // Rotation is set directly, so it overrides any physics rotation.
        transform.rotation = Quaternion.Euler(0, 0, rotation);

    }
}
