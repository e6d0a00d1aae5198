/*
 * On start, loads the saved scores through the game manager. It writes the lifetime totals and the
 * high-score table into their TextMeshPro labels, formatting every number with
 * globalFunctions.formatScore.
 */
using UnityEngine;
using TMPro;

public class scoreMenu : MonoBehaviour
{
    public gameManager myGameManager;
    public GameObject totalValue;
    public GameObject extractedValue;
    public GameObject shotsValue;
    public GameObject enemiesValue;
    public GameObject scoreBoard;
    
    // Start is called before the first frame update
    void Start()
    {
        // Must run before the reads below, or they show whatever values the game manager held
        // before.
        myGameManager.LoadScores();
        totalValue.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(myGameManager.totalScore);
        extractedValue.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(myGameManager.extractedScore);
        shotsValue.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(myGameManager.shotsFired);
        enemiesValue.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(myGameManager.enemiesKilled);

        // Row i of scoreBoard shows highScores[i]: its second child gets the name and its third
        // child the score. highScores therefore needs at least as many entries as scoreBoard has
        // rows.
        for (int i = 0; i < scoreBoard.transform.childCount; i++)
        {
            scoreBoard.transform.GetChild(i).GetChild(1).GetComponent<TextMeshProUGUI>().text = myGameManager.highScores[i].name;
            scoreBoard.transform.GetChild(i).GetChild(2).GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(myGameManager.highScores[i].score);
        }
    }
}
