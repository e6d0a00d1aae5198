/*
 * Projectile that damages the opposing side once and is removed when it touches ground or a hit
 * body, or after its lifetime of 1 s for player shots and 1.333 s for enemy shots. Removal spawns
 * the explosion effect and, for enemy shots, a hit sound scaled by distance to the player.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
	public float damage = 0f;
	public gameManager myGameManager;
	
	public string shooterTag;
	public GameObject explosion;
	
	private float timeCounter = 0f;
	private bool triggered = false;
	private bool bRemoved = false;
	
	private float audiovolume;
	
	/// <summary>
	/// bRemoved keeps a trigger and the timer from both running this before Destroy takes effect.
	/// </summary>
	void destroy(){
		if(bRemoved){
			return;
		}
		bRemoved = true;
		
		if(explosion){
			Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation);
		}
		
		// Volume falls linearly to zero at 20 units: 5 units away gives (20 - 5) / 20 = 0.75;
		// farther than 20 is clamped to 0.
		audiovolume = ((20 - myGameManager.playerDistance(transform.position))/20);
		if(audiovolume < 0){audiovolume = 0;}
		
		if (shooterTag == "Enemy") {
			AudioManager.instance.Play("bullet-hit2", audiovolume);
		}

		Destroy(gameObject);
	}
	
	void OnTriggerEnter2D (Collider2D collider) {
		// triggered limits damage to the first qualifying collider. Enemy shots damage rockets,
		// but by the check below a rocket hit does not remove the bullet.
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
	
	void Update () {		
		if((shooterTag == "Player" && timeCounter > 1f) || (shooterTag == "Enemy" && timeCounter > 1.333f )){
			destroy();
		}
		
		timeCounter += Time.deltaTime;	
	}
}
