/// <summary>
/// One row of the high-score table: the date the score was made and the score.
/// </summary>
[System.Serializable]
public class highScore
{
	public string name;
	public int score;
}
