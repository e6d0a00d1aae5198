/// <summary>
/// An amount of one material, by its code.
/// </summary>
[System.Serializable]
public class MatCollected
{
	public string code;
	public int amount;
}
