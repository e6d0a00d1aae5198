/*
 * Fires one bullet from firePoint toward targetPoint every 2.5 s after a random first delay, while
 * the player is within 100 units and the game is not paused.
 */
using UnityEngine;

public class tower1shoot : MonoBehaviour
{
    //enemy stats
    float fireRate = 2.5f;
    float projectileSpeed = 15f;
    float accuracy = 0f;
    float damage = 10f;

    //range
    public GameObject firePoint;
    public GameObject targetPoint;
    public GameObject bullet;

    float timeCounter = 0f;
    float startShooting;

    AudioManager audioManager;
    float audiovolume;

    public gameManager myGameManager;

    // Start is called before the first frame update
    void Start()
    {
        // A delay of 0 to 2.5 s keeps towers placed together from firing in step.
        startShooting = Random.Range(0f, fireRate);
        timeCounter = startShooting;

        audioManager = AudioManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        // Resetting to exactly fireRate makes the equality below hold on this frame only, because
        // the decrement comes last.
        if (timeCounter < 0f)
        {
            timeCounter = fireRate;
        }

        if (timeCounter == fireRate)
        {
            GameObject newBullet = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation);
            newBullet.GetComponent<shootBullet>().spawnPoint = firePoint.transform.position;
            newBullet.GetComponent<shootBullet>().targetPoint = targetPoint.transform.position;
            newBullet.GetComponent<shootBullet>().speed = projectileSpeed;
            newBullet.GetComponent<shootBullet>().accuracy = accuracy;
            newBullet.GetComponent<bullet>().damage = damage;
            newBullet.GetComponent<bullet>().shooterTag = "Enemy";

            // Volume is 1 at the tower, 0.5 at 10 units and 0 from 20 units on.
            audiovolume = (20f - myGameManager.playerDistance(transform.position)) / 20f;
            if (audiovolume < 0f)
            {
                audiovolume = 0f;
            }

            audioManager.Play("enemy-shoot1", audiovolume);

        }

        timeCounter -= Time.deltaTime;
    }
}
