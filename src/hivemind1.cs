/*
 * Runs a boss that loses one of three towers as its health falls below 1000, 500 and 50. Each loss
 * spawns nine explosions and a sound scaled by distance. Update does nothing until the player is
 * inside the boss container. It then adds a tooltip once and checks the thresholds. destroyTower
 * picks its tower from the flags Update has already set.
 */
using UnityEngine;

public class hivemind1 : MonoBehaviour
{
    public GameObject[] towers = new GameObject[3]; //0: third tower, 1: second tower, 2: bottom tower
    public gameManager myGameManager;

    public GameObject bossContainer;
    public GameObject explosion;
    private bool bFirstDestroyed = false;
    private bool bSecondDestroyed = false;
    private bool bThirdDestroyed = false;

    private bool firstActivation = true;

    AudioManager audioManager;
    float audiovolume;

    void Start()
    {
        audioManager = AudioManager.instance;
    }

    void destroyTower()
    {
        // Update sets each flag before calling, so the three calls pick 2, then 1, then 0: bottom
        // tower first, third tower last. If one frame's drop crosses several thresholds, each
        // check still runs in order in that frame.
        int i;
        if (bThirdDestroyed)
        {
            i = 0;
        }
        else if (bSecondDestroyed)
        {
            i = 1;
        }
        else
        {
            i = 2;
        }


        if (explosion)
        {
            for (int j = 0; j< 9; j++)
            {
                // This object's sprite size times the tower's scale, halved, gives the half-width
                // and half-height of the box the explosions are scattered in.
                Vector2 explosionArea = new Vector2(GetComponent<SpriteRenderer>().size.x * towers[i].transform.localScale.x, GetComponent<SpriteRenderer>().size.y * towers[i].transform.localScale.y);
                explosionArea /= 2;

                Vector3 explosionPos = towers[i].transform.position;
                explosionPos.x += Random.Range(-1 * explosionArea.x, explosionArea.x);
                explosionPos.y += Random.Range(-1 * explosionArea.y, explosionArea.y);

                Instantiate(explosion, explosionPos, Quaternion.Euler(0, 0, Random.Range(0f,360f)));
            }
        }

        if (audioManager != null)
        {
            // Volume falls linearly with distance: at 5 units it is (20 - 5) / 20 = 0.75, and at
            // 20 or more it is 0.
            audiovolume = (20 - myGameManager.playerDistance(transform.position)) / 20;
            if (audiovolume < 0)
            {
                audiovolume = 0;
            }
            audioManager.Play("explosion1", audiovolume);
        }

        // The tower is removed 0.25 s after its explosions are spawned.
        Destroy(towers[i], 0.25f);
    }



    // Update is called once per frame
    void Update()
    {
        if (bossContainer.GetComponent<colliderCheck>().bPlayer == false || myGameManager.isPaused == true)
        {
            return;
        }

        if (firstActivation == true)
        {
            myGameManager.tooltips.Add("Boss Star");
            firstActivation = false;
        }

        if (GetComponent<enemyHP>().curHealth < 1000 && bFirstDestroyed == false)
        {
            bFirstDestroyed = true;
            destroyTower();
        }

        if (GetComponent<enemyHP>().curHealth < 500 && bSecondDestroyed == false)
        {
            bSecondDestroyed = true;
            destroyTower();
        }

        if (GetComponent<enemyHP>().curHealth < 50 && bThirdDestroyed == false)
        {
            bThirdDestroyed = true;
            destroyTower();
        }
    }
}
