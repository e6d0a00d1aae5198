/*
 * Thrown grenade that moves in a falling arc under its own velocity and explodes once frontCheck
 * on its image reports bTurn or its 30-second timer runs out. The explosion scatters six effects
 * within 1.5 units on each axis, plays a sound scaled by distance to the player, damages every
 * enemy the attached explosionRadius currently tracks, then destroys the grenade.
 */
using UnityEngine;

public class granade : MonoBehaviour
{
	public gameManager myGameManager;
	public GameObject imgObject;
	public GameObject dmgRadius;
	public GameObject explosion;
	public Vector3 position = new Vector3(15,15,0);
	private Vector3 move;
	
	private float gravity = -20;
	private float rotationZ;
	
	private bool bDestroyed = false;
	
	private float damage = 100;
	private float timer = 30;
	
	private float audiovolume;
	
	private Vector3 explosionPositionRnd;
	
	Rigidbody2D thisRigidbody;
	
	// Start is called before the first frame update
    void Start()
    {	
		thisRigidbody = GetComponent<Rigidbody2D> ();
		move = position;
    }

    // Update is called once per frame
    void Update()
    {
		if(imgObject.GetComponent<frontCheck>().bTurn || timer < 0 && !bDestroyed){
			bDestroyed = true;
			if(explosion){
				for(int i = 0; i < 6; i++){
					explosionPositionRnd = transform.position;
					explosionPositionRnd.x += Random.Range(-1.5f, 1.5f);
					explosionPositionRnd.y += Random.Range(-1.5f, 1.5f);
			
					Instantiate(explosion, explosionPositionRnd, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
				}
			}
			
			audiovolume = ((20 - myGameManager.playerDistance(transform.position))/20);
			if(audiovolume < 0){audiovolume = 0;}
			AudioManager.instance.Play("explosion1", audiovolume);
			
			for(int i = 0; i < dmgRadius.GetComponent<explosionRadius>().enemies.Count; i++){
				// Damage is (100 + pyroDmg) * pyroDmgBoost: with pyroDmg 20 and boost 1.5 each
				// tracked enemy takes 180.
				dmgRadius.GetComponent<explosionRadius>().enemies[i].GetComponent<enemyHP>().damageEnemy((damage + stats.instance.getStat("pyroDmg")) * stats.instance.getStat("pyroDmgBoost"));
			}
			
			Destroy(gameObject);	
		}
		
		timer -=  Time.deltaTime;
    }
	
	// FixedUpdate is called once per tick
    void FixedUpdate()
    {
       // Vertical speed drops by 50 units/s each second (gravity * 2.5), from 15 upward to a floor
       // of -20, which it reaches after about 0.7 s and then holds.
       if(move.y > gravity) {
        	move.y += gravity * 2.5f * Time.fixedDeltaTime;
        }else {
            move.y = gravity;
        }
      
        // The extra 1.25 factor makes the starting velocity (15, 15) move 18.75 units per second
        // on each axis.
        thisRigidbody.MovePosition(transform.position + move * 1.25f * Time.fixedDeltaTime);
		
		// Spins 5 degrees clockwise each fixed step, independent of the flight path.
		transform.rotation = Quaternion.Euler(0, 0, rotationZ -= 5);
    }
}
