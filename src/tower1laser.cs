/*
 * Fires a laser on a repeating cycle of a wait followed by a firing window, while the player is
 * within 100 units and the game is not paused.
 */
using UnityEngine;

public class tower1laser : MonoBehaviour
{
    //range
    public GameObject laser;

    float laserDuration = 1f;
    public float setLaserDuration = 0f;
    float laserTimeout;
    public bool bShootInfinite = false;
    public float setLaserTimeout = 0f;


    float timer;

    AudioManager audioManager;
    float audiovolume;

    public gameManager myGameManager;

    // Start is called before the first frame update
    void Start()
    {
        audioManager = AudioManager.instance;

        // Infinite mode fires for 20 to 30 s after a 0.25 s wait. Otherwise the window is 1.5 to 3
        // s after a 2 to 3 s wait. A nonzero value in either set field replaces its roll.
        if (bShootInfinite)
        {
            laserDuration = 20f + Random.Range(0f, 10f);
            laserTimeout = 0.25f;
        }
        else
        {
            laserDuration += Random.Range(0.5f, 2f);
            laserTimeout = Random.Range(2f, 3f);
        }

        if (setLaserDuration != 0f)
        {
            laserDuration = setLaserDuration;
        }
        if (setLaserTimeout != 0f)
        {
            laserTimeout = setLaserTimeout;
        }

        // Given to the laser once here; every later cycle reuses it.
        laser.GetComponent<laser>().shootingTime = laserDuration;

        timer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (myGameManager.playerDistance(transform.position) > 100f || myGameManager.isPaused)
        {
            return;
        }

        // bStartShooting is set on every frame of the window. With a 2.5 s wait and a 2 s window,
        // the cycle restarts at 4.5 s.
        if (timer > laserTimeout)
        {
            laser.GetComponent<laser>().bStartShooting = true;
        }

        if (timer > laserTimeout + laserDuration)
        {
            timer = 0f;
        }

        timer += Time.deltaTime;
    }
}
