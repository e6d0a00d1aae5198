using UnityEngine;

/// <summary>
/// Persistent singleton holding the active item catalogue; gameManager.selectedActiveItem indexes
/// it.
/// </summary>
public class activeItemsManager : MonoBehaviour
{
	public ActiveItems[] activeItems;
	public static activeItemsManager instance;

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
