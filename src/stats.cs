using UnityEngine;

/// <summary>
/// Persistent singleton that loads the saved loadout and scores at boot and sums a stat: its base
/// value plus its entries in the selected class, gloves, boots and equipment.
/// </summary>
public class stats : MonoBehaviour
{
	public gameManager myGameManager;
	public StartStatsStats[] baseStats;
	public static stats instance;

	public float getStat(string name)
	{
		startStatsManager manager = startStatsManager.instance;

		return sumStat(baseStats, name)
			+ sumStat(manager.startClass[myGameManager.selectedClass].thisStartStatsStats, name)
			+ sumStat(manager.gloves[myGameManager.selectedGloves].thisStartStatsStats, name)
			+ sumStat(manager.boots[myGameManager.selectedBoots].thisStartStatsStats, name)
			+ sumStat(manager.equipment[myGameManager.selectedEquipment].thisStartStatsStats, name);
	}

	private float sumStat(StartStatsStats[] entries, string name)
	{
		float value = 0;
		foreach(StartStatsStats entry in entries){
			if(entry.stat == name){
				value += entry.value;
			}
		}
		return value;
	}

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

	// The saves are loaded once at boot, after every catalogue singleton is awake, so that the
	// screens and the level read and write the saved loadout and scores.
	void Start ()
	{
		myGameManager.LoadLoadout();
		myGameManager.LoadScores();
	}
}
