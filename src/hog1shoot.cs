/*
 * Fires a five-bullet volley from fire points toward target points at a randomized interval while
 * the player is within 100 units and the game is not paused. Fire and target positions and
 * rotations are captured once in Start, so moving those points later changes nothing.
 */
using UnityEngine;

public class hog1shoot : MonoBehaviour
{
    public GameObject bullet;
    public GameObject[] firePoints = new GameObject[5];
    public GameObject[] targetPoints = new GameObject[5];
    public gameManager myGameManager;

    private Vector3[] firePos = new Vector3[5];
    private Quaternion[] fireRot = new Quaternion[5];
    private Vector3[] targetPos = new Vector3[5];
    private float fireRate = 2f;
    private float projectileSpeed = 15.0f;
    private float accuracy = 0.0f;
    private float damage = 10;
    private float timeCounter = 0;
    private float startShooting;
    private float fireRateRnd;

    private Vector3 spawnPoint;
    private Vector3 targetPoint;


    float audiovolume;

    // Start is called before the first frame update
    void Start()
    {
        // timeCounter starts at a random 0 to 2 s, so the first volley comes only after it drops
        // below zero and is reset.
        startShooting = Random.Range(0f, fireRate);
        timeCounter = startShooting;
        fireRateRnd = fireRate + Random.Range(0f, 1f);

        for (int i = 0; i < 5; i++)
        {
            firePos[i] = firePoints[i].transform.position;
            fireRot[i] = firePoints[i].transform.rotation;
            targetPos[i] = targetPoints[i].transform.position;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100 || myGameManager.isPaused == true)
        {
            return;
        }

        // The reset sets timeCounter exactly to fireRateRnd, so the equality test is true only on
        // that frame. That gives one volley every 2 to 3 s.
        if (timeCounter < 0)
        {
            fireRateRnd = fireRate + Random.Range(0f, 1f);
            timeCounter = fireRateRnd;
        }

        if (timeCounter == fireRateRnd)
        {
            for (int i = 0; i < 5; i++)
            {
                spawnPoint = firePos[i];
                targetPoint = targetPos[i];

                GameObject newBullet = Instantiate(this.bullet, firePos[i], fireRot[i]);

                newBullet.GetComponent<shootBullet>().spawnPoint = spawnPoint;
                newBullet.GetComponent<shootBullet>().targetPoint = targetPoint;
                newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
                newBullet.GetComponent<shootBullet>().accuracy = accuracy;
                newBullet.GetComponent<bullet>().damage = damage;
                newBullet.GetComponent<bullet>().shooterTag = "Enemy";

                // The sound plays once per bullet, five times per volley, at full volume at the
                // hog and fading to 0 at 20 units.
                audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
                if (audiovolume < 0)
                {
                    audiovolume = 0;
                }
                AudioManager.instance.Play("enemy-shoot1", audiovolume);
            }
        }

        timeCounter -= Time.deltaTime;
    }
}
