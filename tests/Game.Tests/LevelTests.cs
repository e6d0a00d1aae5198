/*
 * Drives the in-game level flow on the level rig: level start with HUD and stats, the score clock,
 * the pause menu on Cancel, and the game-over and game-won endings. Panels and HUD texts are built
 * by hand and hidden, as the scene holds them. The ending tests then start a new run and reload
 * the saved scores to prove what was written.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10 to 14: level start and HUD, score clock, pause, game over and game won.</summary>
public class LevelTests : LevelRig
{
    GameObject pause, settings, over, won;
    TextMeshProUGUI overScore;

    /// <summary>ingameMenu with its hidden pause, settings, game-over (with gameOverScore) and won panels.</summary>
    void Menu()
    {
        // All four panels start hidden so the menu script must show them; the score text sits
        // under the game-over panel so it appears with it.
        var menu = Make("ingameMenu", typeof(ingameMenu)).GetComponent<ingameMenu>();
        menu.menuObject = pause = Make("pauseMenu");
        menu.settingsObject = settings = Make("settings");
        menu.gameOver = over = Make("gameOver");
        menu.gameWon = won = Make("gameWon");
        overScore = Text("gameOverScore");
        overScore.gameObject.AddComponent<gameOverScore>();
        Wire(overScore.gameObject);
        overScore.transform.SetParent(over.transform);
        foreach (var panel in new[] { pause, settings, over, won }) panel.SetActive(false);
    }

    /// <summary>
    /// The HUD script of type T is added to the same object as its text.
    /// </summary>
    TextMeshProUGUI Hud<T>(string name) where T : MonoBehaviour
    {
        var text = Text(name);
        text.gameObject.AddComponent<T>();
        Wire(text.gameObject);
        return text;
    }

    static MatCollected Mat(string code, int amount) => new MatCollected { code = code, amount = amount };

    [Fact]
    public void LevelStartResetsTheFlagsFadesInTheLevelTooltipAndShowsTheStats()
    {
        // All three flags start set and a stray material is queued, so the asserts show that level
        // start clears them.
        gm.isGameOver = gm.isPaused = gm.lockPlayerControls = true;
        MatsManager.instance.currentMats.Add(Mat("scrap", 2));
        Menu();
        var tip = Hud<tooltip>("tooltip");
        var overview = Make("statsOverview", typeof(statsOverview)).GetComponent<statsOverview>();
        overview.textLeft = Text("left");
        overview.textRight = Text("right");
        Frames(10);

        Assert.False(gm.isGameOver || gm.isPaused || gm.lockPlayerControls);
        Assert.Empty(MatsManager.instance.currentMats);
        Assert.Equal("Level 1", tip.text);
        Assert.InRange(tip.alpha, 0.3f, 0.6f);
        Assert.Contains("Current score: 500\nCurrent level: 1\n\nMax HP: 100\n", overview.textLeft.text);
        Assert.Contains("Equipped weapon: Blaster\nDamage: 12 ((10 + 2) x 100%)\n", overview.textRight.text);
        Assert.Contains("Ammo: 15 (12 x 125%)\n", overview.textRight.text);
        // A second tooltip is queued while the first shows; by frame 230 the first has faded to
        // alpha 0, and by 350 the queued one has replaced it.
        gm.tooltips.Add("Boss Star");
        Frames(110);
        Assert.Equal(gm.yellow, tip.color);
        Frames(120);
        Assert.Equal("Level 1", tip.text);
        Assert.Equal(0f, tip.alpha);
        Frames(120);
        Assert.Equal("Boss Star", tip.text);
    }

    [Fact]
    public void ScoreDropsTenASecondTicksAtOneHundredAndEndsTheRunAtZero()
    {
        var text = Hud<score>("score");
        // Ten a second: 120 reads 110 after 62 frames and 100 after another 62, where the tick
        // sound starts; from 10, one more second reaches 0, which ends and pauses the run.
        gm.score = 120;
        Frames(62);
        Assert.Equal("110", text.text);
        Assert.False(Playing("tick1"));
        Frames(62);
        Assert.Equal("100", text.text);
        Assert.True(Playing("tick1"));
        gm.score = 10;
        Frames(62);
        Assert.Equal("0", text.text);
        Assert.True(gm.isGameOver && gm.isPaused);
    }

    [Fact]
    public void CancelOpensThePauseMenuAndStopsTimeThenClosesItAndRestartsTime()
    {
        Menu();
        var text = Hud<score>("score");
        Frames(1);
        // Settings is opened first to show Cancel closing it while opening the pause menu; with
        // time scale 0 the score stays at 500 across 300 frames.
        settings.SetActive(true);
        Press("Cancel");
        Frames(300);
        Assert.True(pause.activeSelf);
        Assert.False(settings.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("500", text.text);
        Press("Cancel");
        Assert.False(pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CancelIsIgnoredWhileLooting()
    {
        Menu();
        Frames(1);
        gm.isLooting = true;
        Press("Cancel");
        Assert.False(pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GameOverAtZeroHealthShowsThePanelWithTheScoreAndSavesTotalsAndGrave()
    {
        gm.levelDepth = 2;
        MatsManager.instance.currentMats.Add(Mat("scrap", 5));
        Menu();
        Player(Vector3.zero);
        Frames(1);
        gm.score = 300;
        gm.totalScore = 1000;
        // -200 takes the player far below zero; two frames must be enough for the panel, the lose
        // sound, stopped time, cleared run materials and a saved loadout.
        player.GetComponent<playerHP>().setHP(-200);
        Frames(2);

        Assert.True(over.activeSelf);
        Assert.Equal("300", overScore.text);
        Assert.True(Playing("lose1"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(MatsManager.instance.currentMats);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "loadout.json")));
        // LoadScores after NewRun reads back only what was saved: total 1000 + 300 = 1300 and the
        // grave depth of 2.
        NewRun();
        gm.LoadScores();
        Assert.Equal(1300, gm.totalScore);
        Assert.Equal(200, gm.graveScore);   // (300 + 5 scrap x 20) / 2
        Assert.Equal(2, gm.graveDepth);
    }

    [Fact]
    public void GameWonBanksTheScoreDatesItInTheHighScoresAndAddsTheMaterials()
    {
        Menu();
        Frames(1);
        gm.score = 250;
        gm.totalScore = 1000;
        gm.extractedScore = 400;
        gm.highScores[0].score = 900;
        gm.highScores[1].score = 200;
        MatsManager.instance.totalMats.Add(Mat("scrap", 3));
        MatsManager.instance.currentMats.Add(Mat("scrap", 2));
        MatsManager.instance.currentMats.Add(Mat("wire", 1));
        gm.isGameWon = true;
        // Expected banking: total 1000 + 250 = 1250, extracted 400 + 250 = 650, scrap 3 + 2 = 5
        // with wire appended, and 250 inserted between 900 and 200 in the high scores, named with
        // today's date.
        Frames(3);

        Assert.True(won.activeSelf);
        Assert.True(Playing("win1"));
        Assert.Equal(new[] { 5, 1 }, MatsManager.instance.totalMats.ConvertAll(m => m.amount));
        NewRun();
        gm.LoadScores();
        Assert.Equal(1250, gm.totalScore);
        Assert.Equal(650, gm.extractedScore);
        Assert.Equal(new[] { 900, 250, 200, 0 }, gm.highScores.GetRange(0, 4).ConvertAll(h => h.score));
        Assert.Equal(DateTime.Today.ToString("yyyy.MM.dd"), gm.highScores[1].name);
    }
}
