/*
 * Controls a ground enemy that falls while unsupported, roams back and forth while it does not see
 * the player, and stands to fire three-bullet spreads when it does. On each physics step
 * FixedUpdate reads the fall, player, front and ground checks, picks one of those behaviours, and
 * moves with MovePosition. A drop in health while roaming turns it toward the player and makes it
 * shoot for about fireRate seconds. prevHP is stored at the end of each step, so the damage test
 * compares against the previous step.
 */
using UnityEngine;

public class inspector1 : MonoBehaviour
{
    public gameManager myGameManager;

    public GameObject fallCheck;
    public GameObject groundCheck;
    public GameObject frontCheck;
    public GameObject playerCheck;
    public GameObject firePoint;
    public GameObject targetPoint;

    public GameObject bullet;

    private Rigidbody2D thisRigidbody;

    private bool bFalling = true;
    private bool bPlayer = false;
    private bool bFrontCollision = false;
    private bool bGroundEnd = false;

    private float roamSpace = 0;
    private float frontCollisionPause = 0;
    private float direction = 1;

    private float speed = 5f;
    private float roamspeed = 2.5f;
    private float roamSpaceLimit = 20f;
    private float gravity = -20.0f;
    private Vector3 move;
    private float fireRate = 2f;
    private float projectileSpeed = 15.0f;
    private float damage = 10;
    private float shootTimer = 0;
    private float shootTimerRoaming = 0;
    private bool bShootRoaming = false;

    AudioManager audioManager;
    float audiovolume;
    private float prevHP;

    private void shoot()
    {

        // shootTimer grows by fixedDeltaTime on each call, so a spread fires after each 2 s of
        // calls. Start seeds it at a random 0 to 2 s, so the first spread can come sooner.
        if (shootTimer > fireRate)
        {
            shootTimer = 0;

            for (int i = 1; i < 4; i++)
            {
                GameObject newBullet = Instantiate(this.bullet, firePoint.transform.position, firePoint.transform.rotation);

                newBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
                // i runs from 1 to 3, offsetting the target y by -0.25, 0 and +0.25 to make a
                // small vertical spread.
                newBullet.GetComponent<shootBullet>().targetPoint = new Vector3(targetPoint.transform.position.x, targetPoint.transform.position.y + (-0.25f + 0.25f * (i - 1)), targetPoint.transform.position.z);
                newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                newBullet.GetComponent<shootBullet>().accuracy = 0f;
                newBullet.GetComponent<bullet>().damage = damage;
                newBullet.GetComponent<bullet>().shooterTag = "Enemy";
            }
            audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
            if (audiovolume < 0)
            {
                audiovolume = 0;
            }
            audioManager.Play("enemy-shoot1", audiovolume);
        }
        shootTimer += Time.fixedDeltaTime;
    }



    // Start is called before the first frame update
    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        shootTimer = Random.Range(0f, fireRate);
        audioManager = AudioManager.instance;
        prevHP = GetComponent<enemyHP>().curHealth;
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }
        if (GetComponent<enemyHP>().curHealth <= 0)
        {
            return;
        }

        bFalling = ! this.fallCheck.GetComponent<fallCheck>().bGround;

        bPlayer = this.playerCheck.GetComponent<playerCheck>().bPlayerDetected;

        bFrontCollision = this.frontCheck.GetComponent<frontCheck>().bTurn;

        bGroundEnd = this.groundCheck.GetComponent<groundCheck>().bTurn;

        
        if (bFalling)
        {
            // gravity is used as a velocity, giving a steady fall of 20 units/s with no sideways
            // motion.
            move = new Vector3(0, gravity, 0);
            
        }
        else if (bPlayer)
        {
            if (this.playerCheck.GetComponent<playerCheck>().player.transform.position.x > transform.position.x)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
            transform.localScale = new Vector3(direction, 1, 1);
            this.shoot();
            // frontCollisionPause counts the time since the last front collision. It must exceed 1
            // s before the inspector advances again.
            if (bFrontCollision)
            {
                frontCollisionPause = 0;
            }
            else
            {
                frontCollisionPause += Time.fixedDeltaTime;
            }

            // It closes in only when it is more than 5 units from the player on x and has no wall
            // or ledge ahead. Otherwise it stands still and keeps shooting.
            if (!bFrontCollision && !bGroundEnd && frontCollisionPause > 1 && Mathf.Abs(this.playerCheck.GetComponent<playerCheck>().player.transform.position.x - transform.position.x) > 5)
            {
                    move = new Vector3(speed * direction, 0, 0);            
            }
            else
            {
                move = new Vector3(0, 0, 0);
            }
            

        }
        else
        {
            // roamSpace counts the distance walked. At 2.5 units/s it passes 20 after 8 s and the
            // inspector turns, or it turns sooner at a wall or ledge.
            roamSpace += roamspeed * Time.fixedDeltaTime;
            if (bFrontCollision || bGroundEnd || roamSpace > roamSpaceLimit)
            {
                direction *= -1;
                roamSpace = 0;
            }
            transform.localScale = new Vector3(direction, 1, 1);
            move = new Vector3(roamspeed * direction, 0, 0);

            // A direction set here takes effect on the next step, because scale and move were
            // already set above.
            if (prevHP != GetComponent<enemyHP>().curHealth)
            {
                if (myGameManager.playerPos.x > transform.position.x)
                {
                    direction = 1;
                }
                else
                {
                    direction = -1;
                }

                bShootRoaming = true;
                shootTimerRoaming = 0;
                // On the step that detects damage, shoot runs twice, so shootTimer advances twice.
                this.shoot();
            }

            if (bShootRoaming == true)
            {
                // Roaming fire stops once more than fireRate (2 s) has passed since the latest
                // hit.
                if (shootTimerRoaming > fireRate)
                {
                    bShootRoaming = false;
                }

                this.shoot();
                shootTimerRoaming += Time.fixedDeltaTime;
            }
        }

        prevHP = GetComponent<enemyHP>().curHealth;
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
}
