/*
 * Counts the run's score down by 10 once each second and shows it in this text. A tick sound plays
 * when the score has just dropped to 100 or below. At 0 or less the game is flagged as over and
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class score : MonoBehaviour
{
    public gameManager myGameManager;    

    private AudioManager audioManager;
    private float scoreTimeCounter = 0;
    private int prevScore = 0;

    /// <summary>
    /// prevScore keeps the previous frame's score, so the tick plays only on a frame where the
    /// score fell. Example: 110 becomes 100 and ticks. Resetting the counter to 0 drops any
    /// leftover fraction of a second.
    /// </summary>
    void scoreTimer()
    {
        if (scoreTimeCounter >= 1)
        {
            myGameManager.score -= 10;
            scoreTimeCounter = 0;

            if (myGameManager.score <= 100 && prevScore > myGameManager.score)
            {
                audioManager.Play("tick1", 1f);
            }
        }

        prevScore = myGameManager.score;
        scoreTimeCounter += Time.deltaTime;
    }
    void Start()
    {
        audioManager = AudioManager.instance;
    }

    void Update()
    {
        scoreTimer();
        GetComponent<TextMeshProUGUI>().text = myGameManager.score.ToString();
        if (myGameManager.score <= 0)
        {
            myGameManager.isGameOver = true;
            myGameManager.isPaused = true;
        }
    }
}
