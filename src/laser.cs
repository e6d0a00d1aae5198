/*
 * Runs a laser cycle while bStartShooting is set, timed by laserTimer: during chargingTime a
 * charge line fades in, during the next shootingTime the beam and contact marker show, then all
 * hide and the flag clears until something sets it again. Each frame a ray against the Ground
 * layer sizes the visuals to the hit distance, or to maxDistance when nothing is hit. Each phase
 * starts its sound once with volume scaled by distance to the player.
 */
using UnityEngine;

public class laser : MonoBehaviour
{
	public GameObject laserCharge;
	public GameObject laserBeam;
	public GameObject laserContact;
	public float shootingTime = 2;
	private float maxDistance = 50;
	private float chargingTime = 1;
	
	public bool bStartShooting;
	private float laserTimer;
	
	private bool bChargeSoundPlaying = false;
	private bool bShootSoundPlaying = false;
	
	public gameManager myGameManager;
	private float audiovolume;
	
	void shootLaser () {
		if(laserTimer < chargingTime){
			laserCharge.SetActive(true);
			
			if(Physics2D.Raycast(transform.position, transform.right, maxDistance, LayerMask.GetMask("Ground"))){
				RaycastHit2D groundHit = Physics2D.Raycast(transform.position, transform.right, maxDistance, LayerMask.GetMask("Ground"));
				
				// The x scale is distance times 20, so a wall 3 units away gives 60; alpha goes
				// from 0 to 1 across the charge.
				laserCharge.transform.localScale = new Vector3(groundHit.distance * 20, 1, 1);
				laserCharge.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, laserTimer/chargingTime);
			}else{
				laserCharge.transform.localScale = new Vector3(maxDistance * 20, 1, 1);
				laserCharge.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, laserTimer/chargingTime);
			}
			
			if(!bChargeSoundPlaying) {
				audiovolume = ((20 - myGameManager.playerDistance(transform.position))/20);
				if(audiovolume < 0){audiovolume = 0;}
				AudioManager.instance.Play("laser-charge", audiovolume);
				bChargeSoundPlaying = true;
			}
		} else if (laserTimer < shootingTime + chargingTime) {
			laserCharge.SetActive(false);
			laserBeam.SetActive(true);
			laserContact.SetActive(true);
			
			if(Physics2D.Raycast(transform.position, transform.right, maxDistance, LayerMask.GetMask("Ground"))){
				RaycastHit2D groundHit = Physics2D.Raycast(transform.position, transform.right, maxDistance, LayerMask.GetMask("Ground"));
				
				laserBeam.transform.localScale = new Vector3(groundHit.distance * 20, 1, 1);
				// The contact marker sits 0.08 units past the hit point along the laser's local x
				// axis.
				laserContact.transform.localPosition = new Vector3( ((groundHit.distance) + 0.08f), 0, 0);
			}else{
				laserBeam.transform.localScale = new Vector3(maxDistance * 20, 1, 1);
				laserContact.transform.localPosition = new Vector3( (maxDistance + 0.08f), 0, 0);
			}
			
			audiovolume = ((20 - myGameManager.playerDistance(transform.position))/20);
			if(audiovolume < 0){audiovolume = 0;}
			
			if(!bShootSoundPlaying) {
				audiovolume = ((20 - myGameManager.playerDistance(transform.position))/20);
				if(audiovolume < 0){audiovolume = 0;}
				// The charge sound is only queued to fade, so it overlaps the start of the shot
				// sound briefly.
				AudioManager.instance.Stop("laser-charge");
				AudioManager.instance.Play("laser", audiovolume);
				bShootSoundPlaying = true;
			}
		} else {
			laserCharge.SetActive(false);
			laserBeam.SetActive(false);
			laserContact.SetActive(false);
			bStartShooting = false;
			// Resetting to 0 before the increment below starts the next cycle at one frame's
			// deltaTime.
			laserTimer = 0;
			
			if(bShootSoundPlaying) {
				// Both flags clear here so that the next cycle plays its charge and shot sounds
				// again.
				bChargeSoundPlaying = false;
				bShootSoundPlaying = false;
				AudioManager.instance.Stop("laser");
			}
		}
		laserTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Stop only queues a fade in AudioManager, so the sounds fade out after the laser is gone.
	/// </summary>
	void OnDestroy () {
		AudioManager.instance.Stop("laser-charge");
		AudioManager.instance.Stop("laser");
	}
	
    void Update()
    {
        if(bStartShooting) {
			shootLaser();
		}
    }
}
