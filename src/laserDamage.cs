/*
 * Damage zone that records opposing-side objects overlapping it during physics steps and, once the
 * timer passes 0.05 s, deals damage/20 to each recorded object and drops it. An object that stays
 * in the zone is recorded again and hit each tick: damage 10 gives 0.5 per tick, roughly 10 per
 * second.
 */
using System.Collections.Generic;
using UnityEngine;

public class laserDamage : MonoBehaviour
{
	public float damage = 10;
	public string shooterTag = "Enemy";
	private float timer = 0;
	
	private List<GameObject> player = new List<GameObject>();
	private List<GameObject> enemy = new List<GameObject>();
	
	void OnTriggerStay2D (Collider2D collider) {	
		if(shooterTag == "Player" && collider.tag == "Enemy"){
			if(!enemy.Contains(collider.gameObject)){
				enemy.Add(collider.gameObject);
			}
		}
		
		// For an enemy beam, rockets are treated like the player and collected in the same list.
		if(shooterTag == "Enemy" && collider.tag == "Player" || shooterTag == "Enemy" && collider.tag == "Rocket"){
			if(!player.Contains(collider.gameObject)){
				player.Add(collider.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Fresh lists on each enable keep anything recorded before the zone was switched off from
	/// being damaged later.
	/// </summary>
	void OnEnable() {
		player = new List<GameObject>();
		enemy = new List<GameObject>();
	}
	
	void Update() {
		if(timer > 0.05) {
			if(player.Count > 0) {
				// Going backwards, removing an entry leaves the entries still to come in place.
				for(int i = player.Count - 1; i >= 0; i--){
					// Destroyed objects compare as false in Unity and are skipped without being
					// damaged.
					if(player[i]){
						if(player[i].GetComponent<playerHP>()) {
							player[i].GetComponent<playerHP>().setHP(-1 * (damage/20), false);
						}
						
						if(player[i].GetComponent<rocketHP>()) {
							player[i].GetComponent<rocketHP>().damageEnemy(damage/20);
						}
						
						player.Remove(player[i]);
					}
				}
			}
			
			if(enemy.Count > 0) {
				for(int i = enemy.Count - 1; i >= 0; i--){
					if(enemy[i]){
						if(enemy[i].GetComponent<enemyHP>()) {
							enemy[i].GetComponent<enemyHP>().damageEnemy(damage/20);
						}
						
						if(enemy[i].GetComponent<rocketHP>()) {
							enemy[i].GetComponent<rocketHP>().damageEnemy(damage/20);
						}
						
						enemy.Remove(enemy[i]);
					}
				}
			}
			
			timer = 0;
		}
		
		timer += Time.deltaTime;
	}
}
