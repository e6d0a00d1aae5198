/*
 * Short-lived flame piece that damages the opposing side once and is removed on ground or a hit
 * body. It also ends after maxTimer, or at a random 0.05 to 0.35 s after the fire input drops or
 * the game pauses or ends, so the pieces are not all removed on the same frame.
 */
using UnityEngine;

public class fire : MonoBehaviour
{
	public float damage = 0f;
	public float maxTimer = 1f;
	public gameManager myGameManager;
	
	public string shooterTag;
	public GameObject explosion;
	
	private float timeCounter = 0f;
	private float timerLimit;
	private bool triggered = false;
	
	private bool bDestroyed = false;
	private bool bRemoved = false;
	
	/// <summary>
	/// bRemoved keeps the several callers from spawning a second explosion before Destroy takes
	/// effect.
	/// </summary>
	void destroy(){
		if(bRemoved){
			return;
		}
		bRemoved = true;
		
		if(explosion){
			Instantiate(explosion, gameObject.transform.position, Quaternion.Euler(0, 0, 0));
		}

		Destroy(gameObject);
	}
	
	void OnTriggerEnter2D (Collider2D collider) {
		// triggered limits damage to the first qualifying collider; later overlaps only decide
		// removal below.
		if(!triggered){
			if(shooterTag == "Player" && collider.tag == "Enemy"){
				if(collider.GetComponent<enemyHP>()){
					collider.GetComponent<enemyHP>().damageEnemy(damage);
				}
				
				if(collider.GetComponent<rocketHP>()){
					collider.GetComponent<rocketHP>().damageEnemy(damage);
				}

				triggered = true;
			}
			
			if(shooterTag == "Enemy" && collider.tag == "Player"){
				if(collider.GetComponent<playerHP>()){
					collider.GetComponent<playerHP>().setHP(-1*damage, false);
				}

				triggered = true;
			}

			if(shooterTag == "Enemy" && collider.tag == "Rocket"){
				if(collider.GetComponent<rocketHP>()){
					collider.GetComponent<rocketHP>().damageEnemy(damage);
				}

				triggered = true;
			}
		}
		
		if(collider.tag == "Ground" || (shooterTag == "Player" && collider.tag == "Enemy") || (shooterTag == "Enemy" && collider.tag == "Player")){
			destroy();
		}
	}
	
	void Start () {
		// Integer Random.Range excludes its upper bound, so the order is 1 to 4, layering
		// overlapping flames at random.
		GetComponent<SpriteRenderer>().sortingOrder = Random.Range(1,5);
	}

	void Update () {
		if(timeCounter > maxTimer) {
			destroy();
		}
		
		if(bDestroyed && timeCounter > timerLimit){
			destroy();
		}
		
		// A raw axis below 1 also counts as released. bDestroyed sets the deadline once: input
		// dropping at 0.4 s with 0.2 drawn gives removal once the counter passes 0.6 s.
		if((Input.GetButtonUp("Fire1") || Input.GetAxisRaw("Fire1") < 1
		|| myGameManager.isPaused || myGameManager.isGameOver) && !bDestroyed){
			bDestroyed = true;
			timerLimit = timeCounter + Random.Range(0.05f, 0.35f);
		}
		
		timeCounter += Time.deltaTime;	
	}
}
