/*
 * Drives a dropped capsule. It falls until its ground check reports ground. One second after
 * landing it strips the enemy child of its collider, tag and indestructibility, opens, and spawns
 * spawnEnemy at a free spot found by shifting spawnCheck sideways. Two seconds after landing it
 * destroys itself. Update counts landed time and places the spawn, while FixedUpdate moves the
 * capsule and lifts a flying spawned enemy; both stop while the enemy's health is zero or below.
 */
using UnityEngine;

public class capsule1 : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject spawnEnemy;
    public bool flyingEnemy = false;
    public GameObject enemy;
    public GameObject health;
    public GameObject fallCheck;
    public GameObject leftCheck;
    public GameObject rightCheck;
    public GameObject spawnCheck;
    public Animator animator;

    float damage = 10f;

    Rigidbody2D thisRigidbody;
    Vector3 move;
    float gravity = -30;
    bool bLanded = false;
    float landedCounter = 0f;

    AudioManager audioManager;

    float audiovolume;

    Vector3 pushForce = new Vector3(-20, 0, 0);
    bool bPushPlayer = false;

    bool bPreventSpawn;
    float lSpawnCounter = 0f;
    float lSpawnCounterSign;

    bool bSpawned = false;
    bool bAnimInit = false;
    bool bDestroyed = false;
    GameObject thisSpawnedEnemy;

    float flyingEnemyHeight;


    void fall(){
        // The fall is a constant -30 units per second rather than an acceleration, and fall runs
        // only before landing, so the capsule never moves once bLanded is set.
        move.y = gravity;

        if (fallCheck.GetComponent<fallCheck>().bGround) {
            move.y = 0;

            bLanded = true;
            // Volume fades linearly with player distance: 0 units gives 1, 10 gives 0.5, and 20 or
            // more gives 0 after the clamp.
            audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
            if(audiovolume < 0){ audiovolume = 0; }
            AudioManager.instance.Play("landing1", audiovolume);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // The left or right check picks the push side, giving -20 or +20 on x. bPushPlayer allows
        // one hit per contact until OnCollisionExit2D, and no damage is dealt once landed.
        if(collision.gameObject.tag == "Player" && leftCheck.GetComponent<fallCheck>().bPlayer && !bPushPlayer && !bLanded)
        {
            collision.gameObject.GetComponent<playerHP>().setHP(-1 * damage, false);
            collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x, pushForce.y, pushForce.z));
            bPushPlayer = true;
        }

        if (collision.gameObject.tag == "Player" && rightCheck.GetComponent<fallCheck>().bPlayer && !bPushPlayer && !bLanded)
        {
            collision.gameObject.GetComponent<playerHP>().setHP(-1 * damage, false);
            collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * -1, pushForce.y, pushForce.z));
            bPushPlayer = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            bPushPlayer = false;
        }
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        flyingEnemyHeight = Random.Range(3f, 5f);
    }

    void Update()
    {
        // While the enemy's health is zero or below, landedCounter stops, so the capsule neither
        // opens nor destroys itself.
        if(enemy.GetComponent<enemyHP>().curHealth <= 0f){
            return;
        }

        if(landedCounter > 1 && !bAnimInit)
        {
            enemy.GetComponent<Collider2D>().enabled = false;
            enemy.tag = "Untagged";
            enemy.GetComponent<enemyHP>().bIndestructable = false;

            Destroy(health);

            animator.SetBool("open", true);
            bAnimInit = true;
        }
        if(landedCounter > 2 && !bDestroyed)
        {
            Destroy(gameObject);
            bDestroyed = true;
        }

        if (bLanded) {
            if(landedCounter > 1)
            {
                
                // Each frame the check is blocked, spawnCheck shifts by lSpawnCounter with
                // alternating sign: +0.5, -1, +1.5, -2. This gives net offsets of +0.5, -0.5, +1
                // and -1 around its start.
                if(lSpawnCounter < 5)
                {
                    if(spawnCheck.GetComponent<fallCheck>().bPlayer || spawnCheck.GetComponent<fallCheck>().bGround)
                    {
                        bPreventSpawn = true;
                        lSpawnCounter += 0.5f;
                        if(lSpawnCounter % 1 == 0)
                        {
                            lSpawnCounterSign = -1;
                        } else
                        {
                            lSpawnCounterSign = 1;
                        }

                        spawnCheck.transform.position = new Vector3(spawnCheck.transform.position.x + lSpawnCounter * lSpawnCounterSign, spawnCheck.transform.position.y, spawnCheck.transform.position.z);
                    } else
                    {
                        bPreventSpawn = false;
                    }
                }

                if(!bPreventSpawn && !bSpawned)
                {
                    // Spawns where the check found a free spot; once the search has used its ten
                    // tries, bPreventSpawn keeps its last value.
                    thisSpawnedEnemy = Instantiate(spawnEnemy, new Vector3(spawnCheck.transform.position.x, gameObject.transform.position.y + 0.5f, gameObject.transform.position.z), new Quaternion(0f, 0f, 0f, 1f));
                    bSpawned = true;
                }
            }

            landedCounter += Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        if (enemy.GetComponent<enemyHP>().curHealth <= 0f)
        {
            return;
        }

        if (!bLanded){
            fall();
            thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
        }

        if(flyingEnemy && thisSpawnedEnemy != null)
        {
            // The spawned enemy rises at flyingEnemyHeight units per second, a speed rolled
            // between 3 and 5 in Start.
            thisSpawnedEnemy.transform.position = thisSpawnedEnemy.transform.position + new Vector3(0f, flyingEnemyHeight, 0f) * Time.fixedDeltaTime;
        }
    }
}
