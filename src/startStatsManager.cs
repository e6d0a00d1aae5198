using UnityEngine;

/// <summary>
/// Persistent singleton holding the classes, gloves, boots and equipment; the selected entry of
/// each adds its stats in stats.getStat.
/// </summary>
public class startStatsManager : MonoBehaviour
{
	public StartStats[] startClass;
	public StartStats[] gloves;
	public StartStats[] boots;
	public StartStats[] equipment;
	public static startStatsManager instance;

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
