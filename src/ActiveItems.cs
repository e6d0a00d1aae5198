using System.Collections.Generic;

/// <summary>
/// One active item: its text, whether it is unlocked and the material codes it costs.
/// </summary>
[System.Serializable]
public class ActiveItems
{
	public string name;
	public string info;
	public bool selectable;
	public List<string> costs = new List<string>();
}
