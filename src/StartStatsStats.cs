/// <summary>
/// One stat entry: the stat key (as stats.getStat takes it) and the value added to it.
/// </summary>
[System.Serializable]
public class StartStatsStats
{
	public string stat;
	public float value;
}
