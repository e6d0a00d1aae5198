using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One weapon. type picks the shooting code in shoot ("ft", "rl", "gl", "lg", "rg", "ohlg",
/// "clg", anything else is the default gun); damageType ("pyro", "laser", else bullet) picks the
/// damage stats shown for it. fireRate and reloadSpeed are seconds. The weapon and bullet prefabs
/// are set by whoever builds the scene.
/// </summary>
[System.Serializable]
public class Weapons
{
	public string name;
	public string info;
	public bool selectable;
	public List<string> costs = new List<string>();
	public string type;
	public string damageType;
	public GameObject weapon;
	public GameObject bullet;
	public float fireRate;
	public float projectileSpeed;
	public float recoil;
	public float accuracy;
	public float damage;
	public float reloadSpeed;
	public int shotAmount;
	public int maxAmmo;
	public int reloadScoreMalus;
}
