/*
 * Waits for the player to enter its 2D trigger, then arms a five-second countdown on a 50 percent
 * roll. When the countdown runs out, it instantiates the capsule prefab 25 units above itself and
 * destroys its own object. The player must leave the trigger, which resets bPlayer, before the
 * next entry can roll again.
 */
using UnityEngine;

public class ambushcapsule1 : MonoBehaviour
{
    public GameObject capsule;
    bool bSpawn = false;
    bool bSpawned = false;
    bool bPlayer = false;
    float timer = 0f;
    float timeMax = 5f;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player" && !bPlayer)
        {
            bPlayer = true;
            if(!bSpawn && Random.Range(0, 100) < 50)
            {
                bSpawn = true;
            }
            
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            bPlayer = false;
        }
    }

    void Update()
    {
        if(bSpawn && timer < timeMax) {
            timer += Time.deltaTime;
        }

        if(timer >= timeMax && !bSpawned)
        {

            Instantiate(capsule, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 25f, gameObject.transform.position.z), gameObject.transform.rotation);
            bSpawned = true;
            Destroy(gameObject);
        }
    }
}
