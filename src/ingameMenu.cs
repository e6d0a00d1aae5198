/*
 * Runs a level's pause, game-over and win flow from flags on the game manager. Update toggles
 * isPaused on Cancel, unless the game is over or the player is looting, and applies it to
 * Time.timeScale every frame. Game over banks the score, records a grave at the current depth and
 * discards the carried materials. A win banks the score as extracted funds, updates the high
 * scores and moves the carried materials into the totals. Local booleans make each screen trigger
 * only once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ingameMenu : MonoBehaviour
{
  public gameManager myGameManager;
  public GameObject menuObject;
  public GameObject gameOver;
  public GameObject gameWon;
  public GameObject settingsObject;

  private bool bGameOver = false;
  private bool bGameWon = false;

  private AudioManager audioManager;

  private MatsManager matsManager;

  private void pauseGame()
  {
    if (myGameManager.isPaused)
    {
      Time.timeScale = 0;
    }
    else
    {
      Time.timeScale = 1;
    }
  }

  private void toggleMenu()
  {
    menuObject.SetActive(myGameManager.isPaused);
  }

  private void showGameOver()
  {
    bGameOver = true;

    gameOver.SetActive(true);

    audioManager.Play("lose1");

    myGameManager.isLoading = false;

    myGameManager.totalScore += myGameManager.score;

    myGameManager.graveDepth = myGameManager.levelDepth;
    // The grave value is the average of the score and the carried materials' value: a score of 300
    // and materials worth 100 give 200.
    myGameManager.graveScore = (myGameManager.score + matsManager.getCurrentMatsValue()) / 2;

    // Cleared only after their value has gone into the grave score.
    matsManager.clearCurrentMats();

    myGameManager.SaveScores();
    myGameManager.SaveLoadout();
  }

  private void showGameWon()
  {
    bGameWon = true;

    gameWon.SetActive(true);

    audioManager.Play("win1");

    myGameManager.isLoading = false;

    myGameManager.totalScore += myGameManager.score;
    myGameManager.extractedScore += myGameManager.score;

    DateTime utc = DateTime.Today;

    // With the list sorted highest first, the last slot is the lowest. The first slot from the end
    // that the new score beats is overwritten, and the sort below moves it into rank. For example,
    // [500, 300, 100] with a score of 200 becomes [500, 300, 200].
    for (int i = (myGameManager.highScores.Count - 1); i >= 0; i--)
    {
      if (myGameManager.highScores[i].score < myGameManager.score)
      {
        myGameManager.highScores[i].score = myGameManager.score;
        // The label is year.month.day, with "D2" padding the month and day to two digits.
        myGameManager.highScores[i].name = utc.Year.ToString("D2") + "." + utc.Month.ToString("D2") + "." + utc.Day.ToString("D2");
        break;
      }
    }

    myGameManager.highScores.Sort((x, y) => y.score.CompareTo(x.score));

    matsManager.addCurrentToTotal();

    myGameManager.SaveScores();
    myGameManager.SaveLoadout();
  }

  private void Start()
  {
    myGameManager.isPaused = false;
    myGameManager.isGameOver = false;
    myGameManager.isGameWon = false;
    myGameManager.isLooting = false;
    myGameManager.lockPlayerControls = false;

    audioManager = AudioManager.instance;

    matsManager = MatsManager.instance;

    // Materials carry across deeper levels; only depth 1 starts with none.
    if (myGameManager.levelDepth == 1)
    {
      matsManager.clearCurrentMats();
    }

    // The tooltip list is replaced at every level start, beginning with the level label.
    myGameManager.tooltips = new List<string>();
    myGameManager.tooltips.Add("Level " + myGameManager.levelDepth);
  }

  private void Update()
  {
    if (Input.GetButtonDown("Cancel") && !myGameManager.isGameOver && !myGameManager.isLooting)
    {
      myGameManager.isPaused = !myGameManager.isPaused;

      toggleMenu();

      settingsObject.SetActive(false);
    }

    // Applied every frame, so isPaused changes made by other scripts also freeze or resume time.
    pauseGame();


    if (myGameManager.isGameOver && !bGameOver)
    {
      showGameOver();
    }

    if (myGameManager.isGameWon && !bGameWon)
    {
      showGameWon();
    }
  }
}
