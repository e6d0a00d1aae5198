/*
 * Projectile aimed from spawnPoint toward target with a random error of up to accuracy degrees,
 * flying at speed; with gravity above 0 each velocity component is eased by
 * globalFunctions.EaseOutQuad as gravityCounter grows. Update first checks for detonation, then
 * computes the velocity that FixedUpdate applies through the rigidbody. It detonates on ground, on
 * the opposing side, when its own rocketHP reaches zero or after 3 s, scattering effects, playing
 * a distance-scaled sound and damaging what explosionRadius tracks for the opposing side.
 */
using UnityEngine;

public class grenadeProjectile : MonoBehaviour
{
	public float accuracy;
	public float speed = 20;
	public float gravity = 0;
	public float damage = 10;
	
	private float timer;
	
	public Vector3 spawnPoint;
	public Vector3 target;
	private Vector3 move;
	
	public GameObject imgObject;
	public GameObject dmgRadius;
	public GameObject explosion;
	public gameManager myGameManager;
	
	public string shooterTag = "Player";
	
	private bool bDestroyed = false;
	
	Rigidbody2D thisRigidbody;
	
	private float audiovolume;
	
	private Vector3 explosionPositionRnd;
	
	private float rotation;
	
	// Bomb Physics:
		private float gravityCounter = 0;
	
	// Grenade Physics:
		private float smallAnkathete;
		private float smallGegenkathete;
		private float randomAccuracy;
		private float alpha;
		private float alphaRad;
		private float alphaDeg;
		private float ankathete;
		private float gegenkathete;
		private float shootingRotation;

	
	void destroyGrenade(){
		if(imgObject.GetComponent<colliderCheck>().bGround || 
		(shooterTag == "Enemy" && imgObject.GetComponent<colliderCheck>().bPlayer) ||
		(shooterTag == "Player" && imgObject.GetComponent<colliderCheck>().bEnemy) ||
		imgObject.GetComponent<rocketHP>().curHealth <= 0 || timer > 3)
		{
			// bDestroyed keeps a condition that stays true on later checks from detonating twice
			// before Destroy takes effect.
			if(!bDestroyed) {
				bDestroyed = true;
				// Effects scatter within half the damage circle's radius: radius 4 spreads them up
				// to 2 units on each axis.
				float boomRadius = (dmgRadius.GetComponent<CircleCollider2D>().radius)/2;
				
				if(explosion){
					for(int i = 0; i < 6; i++){
						explosionPositionRnd = transform.position;
						explosionPositionRnd.x += Random.Range(-1f * boomRadius, 1f * boomRadius);
						explosionPositionRnd.y += Random.Range(-1f * boomRadius, 1f * boomRadius);
				
						Instantiate(explosion, explosionPositionRnd, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
					}
				}
				
				audiovolume = ((20 - myGameManager.playerDistance(transform.position))/20);
				if(audiovolume < 0){audiovolume = 0;}
				AudioManager.instance.Play("explosion1", audiovolume);
				
				// Player grenades hurt only enemyHP holders; enemy grenades hurt playerHP and
				// rocketHP holders from players, which explosionRadius fills with both Player and
				// Rocket tags.
				if(shooterTag == "Player"){
					if(dmgRadius.GetComponent<explosionRadius>().enemies.Count > 0){
						for(int i = 0;
						i < dmgRadius.GetComponent<explosionRadius>().enemies.Count; i++){
							if(dmgRadius.GetComponent<explosionRadius>().enemies[i].GetComponent<enemyHP>()){
								dmgRadius.GetComponent<explosionRadius>().enemies[i].GetComponent<enemyHP>().damageEnemy(damage);
							}
						}
					}
				}
				
				if(shooterTag == "Enemy"){
					if(dmgRadius.GetComponent<explosionRadius>().players.Count > 0){
						for(int i = 0;
						i < dmgRadius.GetComponent<explosionRadius>().players.Count; i++){
							if(dmgRadius.GetComponent<explosionRadius>().players[i].GetComponent<playerHP>()){
								dmgRadius.GetComponent<explosionRadius>().players[i].GetComponent<playerHP>().setHP(-1*damage, false);
							}
							
							if(dmgRadius.GetComponent<explosionRadius>().players[i].GetComponent<rocketHP>()){
								dmgRadius.GetComponent<explosionRadius>().players[i].GetComponent<rocketHP>().damageEnemy(damage);
							}
						}
					}
				}
				
				Destroy(gameObject);
			}
		}
	}
	
	void initMoveGrenade () {
		smallAnkathete = target.x - spawnPoint.x;
		smallGegenkathete = target.y - spawnPoint.y;
		
		randomAccuracy = Random.Range(-1f * accuracy, accuracy);
		
		// The angle is measured from the vertical as atan(dx/dy): a target 3 right and 3 up gives
		// 45 degrees, then the random error in degrees is converted to radians and added.
		alpha = Mathf.Atan(smallAnkathete/smallGegenkathete);
		alpha = alpha + (0.017453292f * randomAccuracy); 
		
		// Sine gives the horizontal part and cosine the vertical one, so speed 20 at 45 degrees
		// gives about (14.14, 14.14).
		ankathete = Mathf.Sin(alpha)*speed;
		gegenkathete = Mathf.Cos(alpha)*speed;
		
		alphaDeg = alpha * 57.29578f;
		
		// Atan returns only -90 to 90 degrees, so targets below the spawn need both components
		// flipped: dx -3, dy -3 also gives 45 degrees, and (14.14, 14.14) becomes (-14.14,
		// -14.14).
		if(smallAnkathete <= 0 && smallGegenkathete < 0){ ankathete *= -1; gegenkathete *= -1; }
		if(smallAnkathete <= 0 && smallGegenkathete >= 0){ }
		if(smallAnkathete > 0 && smallGegenkathete < 0){ ankathete *= -1; gegenkathete *= -1; }
		if(smallAnkathete > 0 && smallGegenkathete >= 0){ }
		
		// This rotation is visual only; the flight uses the components computed above.
		shootingRotation = Random.Range(0f, 360f);
		transform.rotation = Quaternion.Euler(0, 0, shootingRotation);
	}

	void moveGrenade () {
		move = new Vector3(ankathete, gegenkathete, 0);
		
		if(gravity > 0) {
			// The horizontal part goes to EaseOutQuad with the launch value and half of it, the
			// vertical one with the launch value and -gravity, both with gravityCounter divided by
			// 3.
			move.x = globalFunctions.EaseOutQuad(ankathete, (ankathete/2), gravityCounter/3 );
			move.y = globalFunctions.EaseOutQuad(gegenkathete, (-1 * gravity), gravityCounter/3 );
		}
		
		gravityCounter += Time.deltaTime;
	}
	
	void Start () {
		thisRigidbody = GetComponent<Rigidbody2D> ();
		initMoveGrenade ();
	}

	void Update () {
		destroyGrenade ();
		moveGrenade();
		
		timer += Time.deltaTime;
	}
	
	// FixedUpdate is called once per tick
    void FixedUpdate()
    {
		// Only the image child spins, 2 degrees per step; the body moves by velocity times
		// fixedDeltaTime.
		imgObject.transform.rotation = Quaternion.Euler(0, 0, rotation += 2);	
       
        thisRigidbody.MovePosition(transform.position + move * Time.fixedDeltaTime);
    }
	
}
