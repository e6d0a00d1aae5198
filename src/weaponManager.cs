using UnityEngine;

/// <summary>
/// Persistent singleton holding the weapon catalogue; gameManager.selectedWeapon indexes it.
/// </summary>
public class weaponManager : MonoBehaviour
{
	public Weapons[] weapons;
	public static weaponManager instance;

	void Awake ()
	{
		if(instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}
}
