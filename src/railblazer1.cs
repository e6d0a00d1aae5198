/*
 * Runs a boss that, while the player is inside the boss container and the game is not paused,
 * keeps picking one of five random actions and runs each to its end. Update picks an action when
 * newAction is set, zeroes timer and sets init so the action can do its one-time setup, then calls
 * that action every frame. FixedUpdate applies the move velocity the action left behind. Each
 * action ends itself by setting newAction. internTimer is shared by laserTarget and rocketRain and
 * is not zeroed when an action starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class railblazer1 : MonoBehaviour
{
    public GameObject bossContainer;

    public GameObject railblazer;
    public GameObject gun;
    public GameObject firePoint;
    public GameObject laser;
    public GameObject rocketSpawn;
    public GameObject rocket;
    public GameObject checkLeft;
    public GameObject checkRight;

    public gameManager myGameManager;

    private Rigidbody2D thisRigidbody;
    private float audiovolume;
    private AudioManager audioManager;

    private int action;
    private float direction = 1.0f;
    private bool newAction = true;
    private float speed = 10f;
    private float timer = 0f;
    private bool init;

    private Vector3 move;

    private float internTimer = 0f;
    private float curAngle;

    private float laserArea;

    private List<float> angles = new List<float>();

    private string state;

    private bool firstActivation = true;

    /// <summary>
    /// Makes one short dash away from whichever side check touches ground, or in a random direction
    /// when neither does, and ends at once if the side it moves toward is already against ground.
    /// </summary>
    void reposition()
    {
        if(init == true)
        {
            if(checkLeft.GetComponent<colliderCheck>().bGround == true)
            {
                this.direction = 1.0f;
            } else if(checkRight.GetComponent<colliderCheck>().bGround == true)
            {
                this.direction = -1.0f;
            } else
            {
                if(Random.Range(0, 2) == 1)
                {
                    this.direction = 1.0f;
                } else
                {
                    this.direction = -1.0f;
                }
            }
            init = false;
        }

        if ((this.direction == -1f && checkLeft.GetComponent<colliderCheck>().bGround == true) || (this.direction == 1f && checkRight.GetComponent<colliderCheck>().bGround == true))
        {
            this.move = new Vector3(0, 0, 0);
            this.newAction = true;
        }
        else if(this.timer >= 0.67f)
        {
            // One-second speed profile: ramps from 0 to speed / 2 (5 units/s) in the first 0.33 s,
            // holds until 0.67 s because Mathf.Lerp clamps t to 1, then ramps back to 0; at timer
            // 0.835 this gives 5 * (1 - 0.5) = 2.5.
            this.move = new Vector3(Mathf.Lerp(this.speed / 2 * this.direction, 0f, (this.timer - 0.67f) / 0.33f), 0, 0);
        } else
        {
            this.move = new Vector3(Mathf.Lerp(0f, this.speed / 2 * this.direction, this.timer / 0.33f), 0, 0);
        }
        
        if(this.timer > 1f)
        {
            this.move = new Vector3(0, 0, 0);
            this.newAction = true;
        }
    }

    /// <summary>
    /// Fires the laser and swings the gun: in the first second it turns from its current angle to
    /// 60 degrees on a random side, over seconds 1 to 3 it sweeps to 60 degrees on the other side,
    /// then holds until the action ends after 4 seconds.
    /// </summary>
    void laserSwipe()
    {
        if (init == true)
        {
            this.curAngle = this.gun.transform.localEulerAngles.z;
            this.laser.GetComponent<laser>().shootingTime = 2f;
            this.laser.GetComponent<laser>().bStartShooting = true;
            if (Random.Range(0, 2) == 1)
            {
                this.direction = 1.0f;
            }
            else
            {
                this.direction = -1.0f;
            }
            init = false;
        }

        if (this.timer <= 1f)
        {
            this.gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(this.curAngle, 60 * this.direction, this.timer ));
        } else if(this.timer <= 3f)
        {
            // LerpAngle takes the shorter way round, so the sweep between +60 and -60 passes
            // through 0.
            this.gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(60 * this.direction, 60 * this.direction * -1, (this.timer - 1f) / 2));

        }

        if (this.timer > 4f)
        {
            this.newAction = true;
        }
    }

    /// <summary>
    /// Moves away from a touching wall while sweeping a 60-degree laser arc. Speed ramps up over
    /// the first second, holds at half speed, slows between 2 and 3 seconds, and the action ends
    /// after 3 seconds.
    /// </summary>
    void laserSwipeMoving()
    {
        if (init == true)
        {
            this.curAngle = this.gun.transform.localEulerAngles.z;
            // The int overload is used, so laserArea is 0, 1 or 2.
            this.laserArea = Random.Range(0, 3);
            this.laser.GetComponent<laser>().shootingTime = 1f;
            this.laser.GetComponent<laser>().bStartShooting = true;
            if (Random.Range(0, 2) == 1)
            {
                this.direction = 1.0f;
            }
            else
            {
                this.direction = -1.0f;
            }
            if (checkLeft.GetComponent<colliderCheck>().bGround == true)
            {
                this.direction = 1.0f;
            }
            else if (checkRight.GetComponent<colliderCheck>().bGround == true)
            {
                this.direction = -1.0f;
            }
            else
            {
                if (Random.Range(0, 2) == 1)
                {
                    this.direction = 1.0f;
                }
                else
                {
                    this.direction = -1.0f;
                }
            }
            init = false;
        }

        // Reaching a wall here only stops movement; the action still runs to its 3-second end.
        if ((this.direction == -1f && checkLeft.GetComponent<colliderCheck>().bGround == true) || (this.direction == 1f && checkRight.GetComponent<colliderCheck>().bGround == true))
        {
            this.move = new Vector3(0, 0, 0);
        }
        else if (this.timer >= 2f)
        {
            this.move = new Vector3(Mathf.Lerp(this.speed / 2 * this.direction, 0f, this.timer - 2f), 0, 0);
        }
        else
        {
            this.move = new Vector3(Mathf.Lerp(0f, this.speed / 2 * this.direction, this.timer), 0, 0);
        }

        if (this.timer <= 1f)
        {
            // The arc runs from 30 * laserArea * direction to (30 * laserArea - 60) * direction,
            // always 60 degrees. With direction 1, area 0 sweeps 0 to -60, area 1 sweeps 30 to
            // -30, and area 2 sweeps 60 to 0.
            this.gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(this.curAngle, 30 * this.laserArea * this.direction, this.timer));
        }
        else if (this.timer <= 2f)
        {
            this.gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(30 * this.laserArea * this.direction, (60 - 30 * laserArea) *  this.direction * -1, this.timer - 1f));

        }

        if (this.timer > 3f)
        {
            this.move = new Vector3(0, 0, 0);
            this.newAction = true;
        }
    }
    /// <summary>
    /// Fires the laser and makes the gun follow the player with a short lag for 4 seconds.
    /// </summary>
    void laserTarget()
    {
        if (init == true)
        {
            this.laser.GetComponent<laser>().shootingTime = 2f;
            this.laser.GetComponent<laser>().bStartShooting = true;
            init = false;
            this.curAngle = this.gun.transform.localEulerAngles.z;
            this.angles = new List<float>();
            for(int ii=0;ii<3;ii++)
            {
                this.angles.Add(this.curAngle);
            }
        }

        Vector3 firePoint = this.firePoint.transform.position;
        Vector2 target = myGameManager.playerPos;
        float diffX = firePoint.x - target.x;
        float diffY = firePoint.y - target.y;

        // Aim angle in degrees (57.29578 is 180 / pi). With the player 3 right and 3 below, diffX
        // = -3 and diffY = 3, Atan gives -45, and the negation below turns it into 45. A player
        // above is clamped to 45 on the right or -45 on the left. A diffY of 0 gives an infinite
        // quotient and ±90 degrees.
        float newAngle = Mathf.Atan(diffX / diffY);
        newAngle *= 57.29578f;

        if (diffX < 0 && diffY < 0)
        {
            newAngle = 45f;
        }
        else if (diffX < 0 && diffY > 0)
        {
            newAngle = 0 - newAngle;
        }
        else if (diffX > 0 && diffY < 0)
        {
            newAngle = -45;
        }
        else
        {
            newAngle = 0 - newAngle;
        }

        // The gun blends between the two oldest samples over each 0.1 s window, so it trails the
        // newest aim by about two samples (0.2 s).
        this.gun.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(this.angles[0], this.angles[1], this.internTimer / 0.1f));


        this.internTimer += Time.deltaTime;

        if(this.internTimer > 0.1f)
        {
            // Every 0.1 s the newest aim is appended and the front removed, keeping three entries;
            // Remove deletes the first equal value, which is the front element.
            this.angles.Add(newAngle);
            this.angles.Remove(this.angles[0]);
            this.internTimer = 0;
        }

        if (this.timer > 4f)
        {
            this.newAction = true;
        }
    }

    /// <summary>
    /// Runs a wall-to-wall bombing pass through the state string. In positioning the boss drives to
    /// the wall in the chosen direction. In shooting it crosses back toward the other wall,
    /// dropping rockets. In finishing it drives away for 2 seconds, and finished ends the action.
    /// Starting against a wall skips positioning.
    /// </summary>
    void rocketRain()
    {
        if(init == true)
        {
            state = "positioning";
            if(checkLeft.GetComponent<colliderCheck>().bGround == true)
            {
                this.direction = 1.0f;
                this.state = "shooting";
            } else if(checkRight.GetComponent<colliderCheck>().bGround == true)
            {
                this.direction = -1.0f;
                this.state = "shooting";
            } else
            {
                if(Random.Range(0, 2) == 1)
                {
                    this.direction = 1.0f;
                } else
                {
                    this.direction = -1.0f;
                }
            }
            init = false;
        }

        if(this.state == "positioning")
        {
            // Full speed (10) is reached 0.33 s after timer was last zeroed, which each phase
            // change does to restart the ramp.
            this.move = new Vector3(Mathf.Lerp(0f, this.speed * this.direction, this.timer / 0.33f), 0, 0);
            if(checkLeft.GetComponent<colliderCheck>().bGround == true && this.direction == -1f)
            {
                this.direction = 1.0f;
                this.move = new Vector3(0, 0, 0);
                this.timer = 0f;
                this.state = "shooting";
            }
            else if (checkRight.GetComponent<colliderCheck>().bGround == true && this.direction == 1f)
            {
                this.direction = -1.0f;
                this.move = new Vector3(0, 0, 0);
                this.timer = 0f;
                this.state = "shooting";
            }
        }else if(this.state == "shooting")
        {
            this.move = new Vector3(Mathf.Lerp(0f, this.speed * this.direction, this.timer / 0.33f), 0, 0);
            this.internTimer += Time.deltaTime;
            // Every 0.25 s a rocket aimed 3 units below the boss's current position is spawned,
            // carrying the boss's velocity as externalForce.
            if(this.internTimer > 0.25f)
            {
                GameObject rocketX = Instantiate(this.rocket, this.rocketSpawn.transform.position, Quaternion.Euler(0, 0, 0));
                rocketX.GetComponent<rocket>().target = new Vector3(this.transform.position.x, this.transform.position.y - 3, this.transform.position.z);
                rocketX.GetComponent<rocket>().damage = 10;
                rocketX.GetComponent<rocket>().speed = 10;
                rocketX.GetComponent<rocket>().rotationTimer = 0.75f;
                rocketX.GetComponent<rocket>().launchDuration = 0.5f;
                rocketX.GetComponent<rocket>().externalForce = this.move;

                this.internTimer = 0f;
            }

            if (checkLeft.GetComponent<colliderCheck>().bGround == true && this.direction == -1f)
            {
                this.direction = 1.0f;
                this.move = new Vector3(0, 0, 0);
                this.timer = 0f;
                this.state = "finishing";
            }
            else if (checkRight.GetComponent<colliderCheck>().bGround == true && this.direction == 1f)
            {
                this.direction = -1.0f;
                this.move = new Vector3(0, 0, 0);
                this.timer = 0f;
                this.state = "finishing";
            }
        } else if(state == "finishing")
        {
            // The boss accelerates for 1.5 s and then slows to zero over 0.5 s; after 2 s the next
            // frame reaches finished.
            if(this.timer < 1.5f)
            {
                this.move = new Vector3(Mathf.Lerp(0f, this.speed * this.direction, this.timer / 0.33f), 0, 0);
            } else
            {
                this.move = new Vector3(Mathf.Lerp( this.speed * this.direction, 0f, (this.timer - 1.5f) / 0.5f), 0, 0);
            }
            if(this.timer > 2f)
            {
                this.state = "finished";
            }
        } else if(state == "finished")
        {
            this.move = new Vector3(0, 0, 0);
            this.newAction = true;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        this.thisRigidbody = GetComponent<Rigidbody2D>();
        this.audioManager = AudioManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if(this.bossContainer.GetComponent<colliderCheck>().bPlayer == false || myGameManager.isPaused == true) return;

        if (this.firstActivation)
        {
            myGameManager.tooltips.Add("Boss Railblazer");
            firstActivation = false;
        }

        if(newAction == true)
        {
            // The int overload excludes the maximum, so action is 1 to 5, one per case below.
            this.action = Random.Range(1, 6);
            this.timer = 0f;
            this.newAction = false;
            this.init = true;
        }
        switch(this.action)
        {
            case 1:
                this.reposition();
                break;
            case 2:
                this.laserSwipe();
                break;
            case 3:
                this.laserSwipeMoving();
                break;
            case 4:
                this.laserTarget();
                break;
            case 5:
                this.rocketRain();
                break;
        }
        // timer grows after the action runs, so each action sees 0 on its first frame.
        this.timer += Time.deltaTime;
    }
    void FixedUpdate()
    {
        if(this.bossContainer.GetComponent<colliderCheck>().bPlayer == false || myGameManager.isPaused == true) return;


        // Once the railblazer's health reaches zero the boss stops moving, though Update keeps
        // running actions.
        if (this.railblazer.GetComponent<enemyHP>().curHealth <= 0) return;


        this.thisRigidbody.MovePosition(this.transform.position + this.move * Time.fixedDeltaTime);
    }
}
