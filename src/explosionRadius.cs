using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks objects currently inside the blast trigger so an explosion can damage them all at once.
/// </summary>
public class explosionRadius : MonoBehaviour
{
	public List<GameObject> enemies;
	public List<GameObject> players;
	
	void OnTriggerEnter2D (Collider2D collider) {	
		if(collider.tag == "Enemy"){
			if(!enemies.Contains(collider.gameObject)){
				enemies.Add(collider.gameObject);
			}
		}
		
		if(collider.tag == "Player"){
			if(!players.Contains(collider.gameObject)){
				players.Add(collider.gameObject);
			}
		}
		
		// Rockets go into the players list, so enemy blasts that hit players also hit rockets.
		if(collider.tag == "Rocket"){
			if(!players.Contains(collider.gameObject)){
				players.Add(collider.gameObject);
			}
		}
	}

	void OnTriggerExit2D (Collider2D collider) {
		if(collider.tag == "Enemy"){
			if(enemies.Contains(collider.gameObject)){
				enemies.Remove(collider.gameObject);
			}
		}
		
		if(collider.tag == "Player"){
			if(players.Contains(collider.gameObject)){
				players.Remove(collider.gameObject);
			}
		}
		
		if(collider.tag == "Rocket"){
			if(players.Contains(collider.gameObject)){
				players.Remove(collider.gameObject);
			}
		}
	}
}
