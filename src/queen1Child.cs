/*
 * Drives a hovering enemy that sways side to side while slowly sinking, fires paired bullets on a
 * timer, and blows itself up near the player or the ground. Start picks a random sway side and a
 * first shot delay of 2 to 3 seconds. FixedUpdate moves and tilts the body through the rigidbody
 * on a repeating 2-second cycle. Update checks the explosion conditions and calls shoot when the
 * shooting timer runs out. The explosion block runs once, guarded by bDestroyed, and damages
 * whatever the dmgRadius object lists at that moment.
 */
using UnityEngine;

public class queen1Child : MonoBehaviour
{
    public GameObject[] firePoints = new GameObject[2];
    public GameObject[] targetPoints = new GameObject[2];

    private float rotationLimit = 22.5f;
    private float xAxesLimit = 0.5f;
    private float gravity = -0.5f;
    private bool bExplode = false;
    private bool bDestroyed = false;
    private float explosionDamage = 20f;

    private Vector3 directionBottom = new Vector3(0, -1, 0);
    private float direction = 1.0f;

    private float projectileSpeed = 15f;
    private float accuracy = 0f;
    private float bulletDamage = 10f;

    public GameObject playerTrigger;
    public GameObject dmgRadius;
    public GameObject explosion;
    public GameObject bullet;
    public gameManager myGameManager;

    private Vector3 move;
    private float rotation;
    private float xAxes;
    private AudioManager audioManager;
    private float audiovolume;
    private Vector3 explosionPositionRnd;
    private Rigidbody2D thisRigidbody;

    private float timer;

    private float shootingTimerLimit;
    private float shootingTimer;

    /// <summary>
    /// Spawns one bullet per fire point, aimed at the target point with the same index, so
    /// firePoints and targetPoints must each hold at least two assigned objects.
    /// </summary>
    void shoot()
    {
        for(int ii=0;ii<2;ii++)
        {
            GameObject projectile = Instantiate(this.bullet, firePoints[ii].transform.position, firePoints[ii].transform.rotation);
            projectile.GetComponent<shootBullet>().spawnPoint = firePoints[ii].transform.position;
            projectile.GetComponent<shootBullet>().targetPoint = targetPoints[ii].transform.position;
            projectile.GetComponent<shootBullet>().speed = this.projectileSpeed;
            projectile.GetComponent<shootBullet>().accuracy = this.accuracy;
            projectile.GetComponent<bullet>().damage = this.bulletDamage;
            projectile.GetComponent<bullet>().shooterTag = "Enemy";
        }

        // Volume falls linearly with player distance and reaches zero at 20 units: a distance of 5
        // gives (20 - 5) / 20 = 0.75, and anything past 20 is clamped to 0.
        audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20f;
        if(audiovolume < 0.0f) audiovolume = 0.0f;
        audioManager.Play("enemy-shoot1", audiovolume);
    }
    // Start is called before the first frame update
    void Start()
    {
        this.thisRigidbody = GetComponent<Rigidbody2D>();

        if (Random.Range(0, 2) > 0) this.direction *= -1;

        this.transform.rotation = Quaternion.Euler(0, 0, this.rotationLimit * this.direction);
        this.xAxes = 0;

        this.shootingTimerLimit = Random.Range(2f, 3f);

        this.audioManager = AudioManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if(this.playerTrigger.GetComponent<colliderCheck>().bPlayer == true)
        {
            bExplode = true;
        }

        // The enemy also explodes when no ground is found within 100 units below, not only when
        // ground is closer than 0.6.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, directionBottom, 100f, LayerMask.GetMask("Ground"));
        if(hit) {
            if(hit.distance < 0.6f)
            {
                bExplode = true;
            }
        } else bExplode = true;

        if(bExplode == true && bDestroyed == false)
        {
            // Set first so later frames skip this block while Destroy waits for the end of the
            // frame; the shooting code below still runs in this frame.
            bDestroyed = true;
            if (explosion)
            {
                for (int ii = 0; ii < 12; ii++)
                {
                    this.explosionPositionRnd = transform.position;
                    this.explosionPositionRnd.x += Random.Range(-4f, 4f);
                    this.explosionPositionRnd.y += Random.Range(-4f, 4f);
                    Instantiate(explosion, this.explosionPositionRnd, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
                }
            }

            audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20f;
            if(audiovolume < 0.0f) audiovolume = 0.0f;
            AudioManager.instance.Play("explosion1", audiovolume);

            // Each object listed by explosionRadius loses explosionDamage (20) through setHP with
            // a negative amount.
            for (int ii = 0; ii < this.dmgRadius.GetComponent<explosionRadius>().players.Count; ii++)
            {
                this.dmgRadius.GetComponent<explosionRadius>().players[ii].GetComponent<playerHP>().setHP(-1 * this.explosionDamage, false);
            }
            Destroy(this.gameObject);
        }

        
        if (this.shootingTimer > this.shootingTimerLimit)
        {
            this.shootingTimer = 0;
            this.shootingTimerLimit = Random.Range(1f, 1.5f);
            this.shoot();
        }
        this.shootingTimer += Time.deltaTime;
    }

    void FixedUpdate()
    {
        // Every 2 seconds the sway reverses and xAxes becomes the limit, so the next cycle starts
        // at 0.5 * newDirection, which equals -0.5 * oldDirection, where the previous cycle ended;
        // only the first cycle starts from 0.
        if (this.timer > 2f)
        {
            this.timer = 0f;
            this.direction *= -1;
            this.xAxes = this.xAxesLimit;
        }

        // Each eased value gets the cycle's start and end values and progress timer / 2. The reset
        // check runs first, so progress stays within 0 to about 1. Vertical speed runs from 0 to
        // gravity each cycle, so the sink restarts from zero whenever the sway reverses.
        this.move.x = globalFunctions.EaseInOutQuad(this.xAxes * this.direction, this.xAxesLimit * this.direction * -1, this.timer / 2);
        this.move.y = globalFunctions.EaseInOutQuad(0, this.gravity, this.timer / 2);
        this.rotation = globalFunctions.EaseInOutQuad(this.rotationLimit * this.direction, this.rotationLimit * this.direction * -1, this.timer / 2);
        this.thisRigidbody.MovePosition(this.transform.position + this.move * Time.fixedDeltaTime);
        this.transform.rotation = Quaternion.Euler(0, 0, this.rotation);

        this.timer += Time.fixedDeltaTime;
    }
}
