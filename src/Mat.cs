using UnityEngine;

/// <summary>
/// One material of the catalogue: its code, name, price and picture (set by whoever builds the
/// scene).
/// </summary>
[System.Serializable]
public class Mat
{
	public string code;
	public string name;
	public int cost;
	public Sprite image;
}
