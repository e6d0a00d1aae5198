/*
 * Moves an enemy back and forth along one axis and fires a six-bullet volley at random intervals.
 * It acts only while the player is within 100 units and the game is not paused. Start picks a
 * random first delay and direction, Update counts down and fires, and FixedUpdate turns the enemy
 * on a front sensor's turn flag. It stops while a front sensor sees the player or health is gone,
 * and otherwise moves the Rigidbody2D.
 */
using UnityEngine;

public class strider1 : MonoBehaviour
{
    //enemy stats
    float fireRate = 1.5f;
    float projectileSpeed = 15f;
    float accuracy = 0f;
    float damage = 10f;
    /// <summary>
    /// True moves along x, false along y.
    /// </summary>
    public bool orientation = false;
    float timeCounter = 0;

    //movement
    Rigidbody2D thisRigidbody;

    /// <summary>
    /// Sign of travel, +1 or -1; Start flips it with even odds.
    /// </summary>
    float direction = -1f;
    float speed = 5f;

    Vector3 move;

    /// <summary>
    /// Random first delay of 0 to 1.5 s, so several striders do not fire in step.
    /// </summary>
    float startShooting;
    float fireRateRnd;

    //collision
    public GameObject enemy;
    public GameObject frontCheck1;
    public GameObject frontCheck2;

    //lightair range
    public GameObject bullet;
    public GameObject[]  firePoints = new GameObject[6];
    Vector3[] firePos = new Vector3[6];
    Quaternion[] fireRot = new Quaternion[6];
    public GameObject[] targetPoints = new GameObject[6];
    Vector3[] targetPos = new Vector3[6];
    Vector3 spawnPoint;
    Vector3 targetPoint;

    float audiovolume;

    public gameManager myGameManager;

    void moveX()
    {
        move.x = direction * speed;
    }

    void moveY()
    {
        move.y = direction * speed;
    }


    // Start is called before the first frame update
    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();

        startShooting = Random.Range(0f, fireRate);
        timeCounter = startShooting;
        fireRateRnd = fireRate + Random.Range(0f, 1f);

        if (Random.Range(0, 2) > 0)
        {
            direction = direction * -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        // When the countdown runs out it is set exactly to fireRateRnd. That makes the equality
        // below true on this frame only, because the decrement comes last. Each volley follows the
        // previous one by 1.5 to 2.5 s.
        if (timeCounter < 0f)
        {
            fireRateRnd = fireRate + Random.Range(0f, 1f);
            timeCounter = fireRateRnd;
        }


        if (timeCounter == fireRateRnd)
        {
            // Rolled again here, so the next frame's equality test fails even before the
            // decrement.
            fireRateRnd = fireRate + Random.Range(0f, 1f);
            
                // Needs six fire points and six target points; the shot sound plays once per
                // bullet.
                for (int i = 0; i < 6; i++)
                {
                    firePos[i] = firePoints[i].transform.position;
                    fireRot[i] = firePoints[i].transform.rotation;
                    targetPos[i] = targetPoints[i].transform.position;

                    spawnPoint = firePos[i];
                    targetPoint = targetPos[i];
                    GameObject newBullet = Instantiate(bullet, firePos[i], fireRot[i]);
                    newBullet.GetComponent<shootBullet>().spawnPoint = spawnPoint;
                    newBullet.GetComponent<shootBullet>().targetPoint = targetPoint;
                    newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                    newBullet.GetComponent<shootBullet>().accuracy = accuracy;
                    newBullet.GetComponent<bullet>().damage = damage;
                    newBullet.GetComponent<bullet>().shooterTag = "Enemy";

                    // Volume falls linearly from 1 at the strider to 0 at 20 units; at 5 units it
                    // is 0.75, and beyond 20 it is clamped to 0.
                    audiovolume = (20f - myGameManager.playerDistance(transform.position)) / 20f;
                    if (audiovolume < 0f)
                    {
                        audiovolume = 0f;
                    }

                    AudioManager.instance.Play("enemy-shoot1", audiovolume);
                }
        }

        timeCounter -= Time.deltaTime;

        
    }

    void FixedUpdate()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        if (enemy.GetComponent<enemyHP>().curHealth <= 0f)
        {
            return;
        }

        // Stands still while either front sensor reports the player.
        if (frontCheck1.GetComponent<frontCheck>().bPlayer || frontCheck2.GetComponent<frontCheck>().bPlayer)
        {
            return;
        }

        if (frontCheck1.GetComponent<frontCheck>().bTurn || frontCheck2.GetComponent<frontCheck>().bTurn)
        {
            direction = direction * (-1f);
        }

        if (orientation)
        {
            moveX();
        }
        else
        {
            moveY();
        }

        // Only the chosen axis of move is set above. At speed 5 and a 0.02 s physics step, the
        // strider moves 0.1 units per step.
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);

    }

}
