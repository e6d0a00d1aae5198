/*
 * Tests persistence and helper rules against gm and the catalogue singletons. State() serialises
 * all of them into one JSON string, so a save, a NewRun and a load can be compared whole. Tests
 * that read the catalogues first call Catalogues() and step one frame. Score formatting, easing
 * and material sums are checked as plain calls.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's own rules under the menus: saves, stat sums, score text, easing, materials.</summary>
public class GameStateTests : Rig
{
    /// <summary>Everything the saves cover: the gameManager and the catalogues with their unlocks and materials.</summary>
    string State() => JsonUtility.ToJson(gm) + JsonUtility.ToJson(weaponManager.instance) + JsonUtility.ToJson(activeItemsManager.instance)
        + JsonUtility.ToJson(startStatsManager.instance) + JsonUtility.ToJson(MatsManager.instance);

    [Fact]
    public void LoadingWithNoSaveFileKeepsTheCurrentValues()
    {
        gm.musicVolume = 0.9f;
        gm.totalScore = 77;
        gm.selectedWeapon = 3;
        // Only gm is compared, because no save file exists and nothing else is touched.
        string before = JsonUtility.ToJson(gm);

        gm.LoadSettings();
        gm.LoadScores();
        gm.LoadLoadout();

        Assert.Equal(before, JsonUtility.ToJson(gm));
    }

    [Fact]
    public void SavedSettingsScoresAndLoadoutComeBackInANewRun()
    {
        Catalogues();
        Frames(1);
        (gm.musicVolume, gm.soundVolume, gm.FOV, gm.UIColor, gm.Screen, gm.AimMode, gm.JumpMode) = (0.2f, 0.7f, 8f, 1, 3, 2, 1);
        (gm.totalScore, gm.extractedScore, gm.shotsFired, gm.enemiesKilled, gm.graveScore, gm.graveDepth) = (5000, 300, 42, 7, 120, 3);
        gm.highScores[0] = new highScore { name = "2024-05-01", score = 900 };
        (gm.selectedWeapon, gm.selectedActiveItem, gm.selectedClass, gm.selectedGloves, gm.selectedBoots, gm.selectedEquipment) = (2, 1, 1, 2, 1, 3);
        weaponManager.instance.weapons[2].selectable = true;
        activeItemsManager.instance.activeItems[1].selectable = true;
        startStatsManager.instance.startClass[1].selectable = true;
        startStatsManager.instance.gloves[2].selectable = true;
        startStatsManager.instance.boots[1].selectable = true;
        startStatsManager.instance.equipment[3].selectable = true;
        // Added to the bank so the save carries a material count too.
        MatsManager.instance.totalMats.Add(new MatCollected { code = "cell", amount = 4 });
        gm.SaveSettings();
        gm.SaveScores();
        gm.SaveLoadout();
        // Taken after all three saves, which makes it the state a load must restore.
        string saved = State();

        NewRun();
        Catalogues();
        Frames(1);
        // Proves NewRun really reset everything, so the final match comes from loading rather than
        // leftovers.
        Assert.NotEqual(saved, State());
        gm.LoadSettings();
        gm.LoadScores();
        gm.LoadLoadout();

        Assert.Equal(saved, State());
    }

    [Fact]
    public void TheSavedLoadoutAndScoresAreLoadedAtBootBeforeAnyScreenOpens()
    {
        Catalogues();
        Frames(1);
        (gm.selectedClass, gm.totalScore) = (1, 250);
        startStatsManager.instance.startClass[1].selectable = true;
        MatsManager.instance.totalMats.Add(new MatCollected { code = "cell", amount = 4 });
        gm.SaveScores();
        gm.SaveLoadout();

        // No Load call follows. Anything restored here was loaded while the run and its catalogues
        // started.
        NewRun();
        Catalogues();
        Frames(1);

        // Base 100 plus the Tank class's 50.
        Assert.Equal(150f, stats.instance.getStat("maxHP"));   // Tank
        Assert.True(startStatsManager.instance.startClass[1].selectable);
        Assert.Equal(4, MatsManager.instance.totalMats.Single(m => m.code == "cell").amount);
        Assert.Equal(250, gm.totalScore);
    }

    [Fact]
    public void GetStatAddsTheSelectedClassGlovesBootsAndEquipmentToTheBase()
    {
        Catalogues();
        Frames(1);
        // Tank: maxHP +50, armor +0.25; Trigger gloves: fireRate +0.15; Heavy boots: armor +0.15; Med kit: maxHP +20.
        (gm.selectedClass, gm.selectedGloves, gm.selectedBoots, gm.selectedEquipment) = (1, 1, 2, 1);

        // 100 base, plus 50 for Tank, plus 20 for the Med kit.
        Assert.Equal(170f, stats.instance.getStat("maxHP"));
        // 1 base, plus 0.25 for Tank, plus 0.15 for Heavy boots.
        Assert.Equal(1.4f, stats.instance.getStat("armor"), 5);
        Assert.Equal(1.15f, stats.instance.getStat("fireRate"), 5);
        // Nothing selected touches critDmg, so it keeps its base value.
        Assert.Equal(2f, stats.instance.getStat("critDmg"));
    }

    [Fact]
    public void FormatScoreGroupsThousandsWithCommasInEveryCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // German culture groups thousands with dots, so the commas show the format ignores the
        // current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal("1,234,567", globalFunctions.formatScore(1234567));
            Assert.Equal("999", globalFunctions.formatScore(999));
        }
        finally
        {
            // Restored in finally, so a failed assert cannot leave German culture set for later
            // tests.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EveryEasingRunsFromStartToEnd()
    {
        Func<float, float, float, float>[] easings =
        {
            globalFunctions.EaseInQuad, globalFunctions.EaseOutQuad, globalFunctions.EaseInOutQuad,
            globalFunctions.EaseInCubic, globalFunctions.EaseOutCubic, globalFunctions.EaseInOutQuart,
        };

        Assert.All(easings, ease =>
        {
            // Each curve takes (start, end, t): t = 0 gives 2, t = 1 gives 5, and the midpoint
            // stays between them.
            Assert.Equal(2f, ease(2f, 5f, 0f), 5);
            Assert.Equal(5f, ease(2f, 5f, 1f), 5);
            Assert.InRange(ease(2f, 5f, 0.5f), 2f, 5f);
        });
    }

    [Fact]
    public void MatsManagerValuesBanksAndClearsTheRunsMaterials()
    {
        Catalogues();
        Frames(1);
        var mats = MatsManager.instance;
        mats.totalMats.Add(new MatCollected { code = "scrap", amount = 2 });
        mats.currentMats.Add(new MatCollected { code = "scrap", amount = 3 });
        mats.currentMats.Add(new MatCollected { code = "cell", amount = 1 });

        // Only current materials count: 3 scrap at 20 plus 1 cell at 200. The 2 banked scrap are
        // excluded.
        Assert.Equal(3 * 20 + 200, mats.getCurrentMatsValue());
        mats.addCurrentToTotal();
        // Banking adds the 3 scrap to the existing 2 and appends the cell after it.
        Assert.Equal(new[] { ("scrap", 5), ("cell", 1) }, mats.totalMats.Select(m => (m.code, m.amount)));
        mats.clearCurrentMats();
        Assert.Equal(0, mats.getCurrentMatsValue());
    }
}
