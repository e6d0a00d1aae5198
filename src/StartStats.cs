using System.Collections.Generic;

/// <summary>
/// One class, pair of gloves, pair of boots or piece of equipment: its text, whether it is
/// unlocked, the material codes it costs and the stats it adds.
/// </summary>
[System.Serializable]
public class StartStats
{
	public string name;
	public string info;
	public bool selectable;
	public List<string> costs = new List<string>();
	public StartStatsStats[] thisStartStatsStats;
}
