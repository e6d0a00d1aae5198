/*
 * Runs a boss that drops in from above, then walks toward the player, shoves the player on contact
 * and fires five-rocket volleys. FixedUpdate handles the fall and the landing, which unlocks
 * player controls. It also handles the walking, which stops within 10 units of ground ahead and
 * shortens the wait between volleys. Update turns the boss toward the player and times the volleys
 * once it has landed. Both skip their work while the player is outside the boss container or the
 * game is paused.
 */
using UnityEngine;

public class shover1 : MonoBehaviour
{
    private bool bLanded = false;

    public GameObject bossContainer;

    public GameObject shover;
    public GameObject rocket;
    public GameObject frontCheck;
    public GameObject rocketSpawn;
    public gameManager myGameManager;

    private float speed = 6f;
    private float collisionDamage = 5f;
    private float direction = 1f;
    private float prevDirection = 1f;
    private Vector3 pushForce = new Vector3(20f, 20f, 0f);
    private bool bPushPlayer = false;
    private float gravity = -30f;
    private float rocketTimeOut = 2f;
    private float rocketInterval = 0.15f;
    /// <summary>
    /// Per-rocket offsets in firing order, applied backward and downward from the spawn point so
    /// the volley leaves from staggered spots.
    /// </summary>
    private float[] rocketSpawnPosX = new float[] { 0.0f, 0.6f, 0.2f, 0.8f, 0.4f };
    private float[] rocketSpawnPosY = new float[] { 0.0f, 0.75f, 0.25f, 1f, 0.5f };

    private Rigidbody2D thisRigidbody;
    private float audiovolume;
    private AudioManager audioManager;

    private Vector3 move;

    private RaycastHit2D hitGround;
    private RaycastHit2D hitFront;

    private float timer;
    private bool reachedEnd;

    private float rocketTimer;
    private bool rocketLaunch;
    private int rocketCount;

    private bool firstActivation = true;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Contact deals 5 damage and pushes the player only while the boss is walking and its
        // front check sees the player. bPushPlayer blocks repeats until the player stops touching.
        if(collision.gameObject.tag == "Player" && this.reachedEnd == false && this.frontCheck.GetComponent<frontCheck>().bPlayer == true && bPushPlayer == false)
        {
            collision.gameObject.GetComponent<playerHP>().setHP(-1 * this.collisionDamage, false);
            // pushForce points right, so its x is mirrored when the boss faces left.
            if (this.direction == -1f)
            {
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(new Vector3(pushForce.x * -1, pushForce.y, pushForce.z));
            }
            else
            {
                collision.gameObject.GetComponent<playercontroller>().pushPlayer(this.pushForce);
            }
            bPushPlayer = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            bPushPlayer = false;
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
            myGameManager.tooltips.Add("Boss Shover");
            firstActivation = false;
        }

        // A 3-unit dead zone keeps the boss from flipping back and forth when the player is nearly
        // above it.
        if (myGameManager.playerPos.x > this.transform.position.x + 3f)
        {
            this.direction = 1.0f;
        }
        else if (myGameManager.playerPos.x < this.transform.position.x - 3f)
        {
            this.direction = -1.0f;
        }

        gameObject.transform.localScale = new Vector3(this.direction, 1.0f, 1.0f);

        if (this.bLanded == true)
        {
            // A volley starts once rocketTimer passes rocketTimeOut, which FixedUpdate sets to 4 s
            // while walking and 1 s while stopped.
            if (this.rocketLaunch == false && this.rocketTimer > this.rocketTimeOut)
            {
                this.rocketLaunch = true;
                this.rocketTimer = 0.0f;
            }

            if(this.rocketLaunch == true)
            {
                // Rocket n needs rocketTimer > 0.15 * n, giving 0, 0.15, 0.3, 0.45 and 0.6 s, with
                // at most one rocket per frame. The fifth rocket needs the same time past 0.6 s
                // that ends the volley below, so rocketCount is zeroed before it could index past
                // 4.
                if(this.rocketTimer > this.rocketInterval * this.rocketCount)
                {
                    GameObject rocketX;
                    if (this.direction > 0f) {
                        rocketX = Instantiate(this.rocket, new Vector3(this.rocketSpawn.transform.position.x - rocketSpawnPosX[this.rocketCount], this.rocketSpawn.transform.position.y - rocketSpawnPosY[this.rocketCount], rocketSpawn.transform.position.z), Quaternion.Euler(0, 0, 0));
                        // Targets land 3 to 15 units ahead and 3 below, shifted by move.x * 3.2 to
                        // lead the boss's own motion.
                        rocketX.GetComponent<rocket>().target = new Vector3(this.transform.position.x + Random.Range(3f, 15f) + move.x * 3.2f, this.transform.position.y - 3, this.transform.position.z);
                    } else
                    {
                        rocketX = Instantiate(this.rocket, new Vector3(this.rocketSpawn.transform.position.x + rocketSpawnPosX[this.rocketCount], this.rocketSpawn.transform.position.y - rocketSpawnPosY[this.rocketCount], rocketSpawn.transform.position.z), Quaternion.Euler(0, 0, 0));
                        rocketX.GetComponent<rocket>().target = new Vector3(this.transform.position.x - Random.Range(3f, 15f) + move.x * 3.2f, this.transform.position.y - 3, this.transform.position.z);
                    }
                    rocketX.GetComponent<rocket>().damage = 5;
                    rocketX.GetComponent<rocket>().speed = 10;
                    rocketX.GetComponent<rocket>().rotationTimer = 0.75f;
                    rocketX.GetComponent<rocket>().launchDuration = 0.75f;
                    rocketX.GetComponent<rocket>().externalForce = this.move;
                    this.rocketCount += 1;
                }

                // A long frame can end the volley before all five rockets have fired.
                if (this.rocketTimer > this.rocketInterval * 4f)
                {
                    this.rocketLaunch = false;
                    this.rocketCount = 0;
                    this.rocketTimer = 0.0f;
                }
            }

            this.rocketTimer += Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        if(this.bossContainer.GetComponent<colliderCheck>().bPlayer == false || myGameManager.isPaused == true) return;


        if (this.shover.GetComponent<enemyHP>().curHealth <= 0) return;

        if (this.bLanded == false)
        {
            this.hitGround = Physics2D.Raycast(this.transform.position, transform.TransformDirection(Vector3.down), Mathf.Infinity, LayerMask.GetMask("Ground"));
            if(this.hitGround.distance <= 2.5f)
            {
                this.bLanded = true;
                // Releases the controls that shover1activate locked when the boss was triggered.
                myGameManager.lockPlayerControls = false;
                this.audiovolume = (20f - myGameManager.playerDistance(transform.position)) / 20f;
                if (this.audiovolume < 0.0f) this.audiovolume = 0.0f;
                AudioManager.instance.Play("landing1", this.audiovolume);
            }
        }

        if(this.bLanded == false){
            // While falling, the boss moves down at a constant 30 units per second.
            this.move = new Vector3(0f, this.gravity, 0);
        } else
        {
            if(this.direction > 0f) {
                // TransformDirection ignores scale, so the mirrored localScale does not flip this
                // ray, and the left case negates it explicitly.
                this.hitFront = Physics2D.Raycast(this.transform.position, transform.TransformDirection(Vector3.right), Mathf.Infinity, LayerMask.GetMask("Ground"));
            } else {
                this.hitFront = Physics2D.Raycast(this.transform.position, transform.TransformDirection(Vector3.right * -1f), Mathf.Infinity, LayerMask.GetMask("Ground"));
            }

            if(this.prevDirection != this.direction)
            {
                this.timer = 0;
            }
            this.prevDirection = this.direction;

            if (this.hitFront.distance > 10f)
            {
                this.reachedEnd = false;
                // Speed ramps from 0 to 6 over the first second after landing or turning around
                // (timer 0.5 gives 3), then holds.
                this.move = new Vector3(this.direction * Mathf.Lerp(0f, this.speed, this.timer / 1), 0f, 0f);
                this.rocketTimeOut = 4f;
            } else
            {
                // Within 10 units of ground ahead the boss stops, contact pushes are turned off,
                // and volleys come after 1 s instead of 4 s.
                this.reachedEnd = true;
                this.move = new Vector3(0f, 0f, 0f);
                this.rocketTimeOut = 1f;
            }

            this.timer += Time.fixedDeltaTime;
        }
        this.thisRigidbody.MovePosition(this.transform.position + this.move * Time.fixedDeltaTime);
    }
}
