/*
 * Checks aiming and player health by running whole frames of a level. Each test selects a weapon
 * or sets a gameManager option, places the player at the origin, drives mouse, stick or fire
 * input, and steps frames. It then reads the resulting transforms, velocities, UI objects and
 * sounds. Aim tests compare the spawned shot's start point and flight with the expected direction.
 * Health tests apply damage from bullets, beams, setHP or regeneration, then check the HP value,
 * the blood overlay and the HP bar segments.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 17 and 18: aiming and the player's health.</summary>
public class PlayerTests : LevelRig
{
    /// <summary>
    /// Single() fails the test unless exactly one shootBullet exists, so each use also asserts that
    /// only one shot was fired.
    /// </summary>
    shootBullet Shot => Spawned<shootBullet>().Single();
    /// <summary>
    /// Distance flown since the shot spawned; with the player at the origin, spawnPoint lies about
    /// one unit out along the aim.
    /// </summary>
    Vector3 ShotFlight => Shot.transform.position - Shot.spawnPoint;

    [Fact]
    public void MouseAimTurnsThePlayerHidesTheCrosshairAndSendsTheShotTowardTheCursor()
    {
        Select("gun");
        Player(Vector3.zero);
        // The cursor at (-6, 3) is left of and above the player, so the expected direction is (-2,
        // 1) normalised, about (-0.894, 0.447).
        Aim(new Vector3(-6, 3, 0));
        Fire(true);
        Frames(1);
        Fire(false);
        // Ten more frames, about 0.17 s at 1/60 s a frame, give the shot time to travel more than
        // 3 units left.
        Frames(10);

        Assert.False(player.GetComponent<playerdirection>().bRight);
        Assert.Equal(180f, sprite.transform.rotation.eulerAngles.y, 1);
        Assert.False(container.activeSelf);
        Assert.True(ShotFlight.x < -3 && ShotFlight.y > 1);
        Assert.True(Vector3.Distance(new Vector3(-2, 1, 0).normalized, Shot.spawnPoint) < 0.01f); // the arm turned toward the cursor
        var push = player.GetComponent<Rigidbody2D>().velocity;
        // The player is pushed opposite the shot, right and down for a shot going left and up.
        Assert.True(push.x > 0 && push.y < 0);
    }

    [Theory]
    [InlineData(1, "AimHorizontal", "AimVertical")]
    [InlineData(2, "Horizontal", "Vertical")]
    public void StickAimShowsTheCrosshairTurnsThePlayerAndKeepsTheLastDirection(int mode, string horizontal, string vertical)
    {
        // Mode 1 reads the Aim axes and mode 2 the movement axes; in both, the crosshair container
        // is expected to show, unlike with mouse aim.
        gm.AimMode = mode;
        Select("gun");
        Player(Vector3.zero);
        Host.SetAxis(horizontal, -0.6f);
        Host.SetAxis(vertical, 0.8f);
        Frames(1);
        // Both axes go back to zero before firing, so the shot can only follow the direction kept
        // from the earlier frame.
        Host.SetAxis(horizontal, 0);
        Host.SetAxis(vertical, 0);
        Fire(true);
        Frames(1);
        Fire(false);
        Frames(10);

        Assert.True(container.activeSelf);
        Assert.True(Vector3.Distance(new Vector3(-1.8f, 2.4f, 0), crosshair.transform.position - player.transform.position) < 0.01f); // 3 out along the stick
        Assert.True(Vector3.Distance(new Vector3(-0.6f, 0.8f, 0), Shot.spawnPoint) < 0.01f);    // from the turned arm
        Assert.False(player.GetComponent<playerdirection>().bRight);
        Assert.InRange(ShotFlight.y / -ShotFlight.x, 1.1f, 1.6f);   // along (-0.6, 0.8), spread 3 degrees
    }

    [Fact]
    public void AClickOnThePlayerFiresNothing()
    {
        Select("gun");
        Player(Vector3.zero);
        // (0.5, 0.5) is about 0.71 from the player's origin; the test expects a click this close
        // to count no shot and spawn no bullet.
        Aim(new Vector3(0.5f, 0.5f, 0));
        Fire(true);
        Frames(5);

        Assert.Equal(0, gm.shotsFired);
        Assert.Empty(Spawned<bullet>());
    }

    [Fact]
    public void AnEnemyBulletHurtsThroughArmorFlashesBloodScreamsAndTheBarShowsIt()
    {
        gm.selectedClass = 1;                        // Tank: armor 1.25, maxHP 150
        Player(Vector3.zero);
        Frames(20);
        var shot = Loose("Enemy", new Vector3(-2, 0, 0), new Vector3(10, 0, 0)).GetComponent<bullet>();
        shot.damage = 20;
        Frames(5);

        var hp = player.GetComponent<playerHP>();
        Assert.Equal(84f, hp.getHP(), 3);            // 100 - 20 / 1.25
        // Unity's bool conversion gives false for a destroyed object, so this asserts the bullet
        // was removed on hit.
        Assert.False(shot);
        Assert.True(Playing("scream1"));
        Assert.True(Playing("bullet-hit2"));
        Assert.InRange(blood.GetComponent<CanvasGroup>().alpha, 0.8f, 1f);
        // 150 max HP at 10 HP a segment gives 15 segments; segment i covers 10i to 10i + 10.
        Assert.Equal(15, hpContainer.transform.childCount);
        var segment = hpContainer.transform.GetChild(8);   // 80 to 90 HP
        Assert.Equal(10f, segment.GetChild(1).GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.Equal(15f, segment.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.Equal(gm.yellow, segment.GetChild(1).GetComponent<Image>().color);
        // Forty frames later, about 0.67 s, the blood overlay has faded fully.
        Frames(40);
        Assert.Equal(0f, blood.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void AnEnemyBeamBurnsThePlayerAndARocketInItAlike()
    {
        Player(Vector3.zero);
        var rocket = Make("rocket", new Vector3(2, 0, 0), typeof(BoxCollider2D), typeof(rocketHP)).GetComponent<rocketHP>();
        (rocket.tag, rocket.health) = ("Rocket", 100);
        var beam = Make("beam", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(laserDamage)).GetComponent<BoxCollider2D>();
        (beam.size, beam.isTrigger) = (new Vector2(6, 0.2f), true);
        // 60 frames at 1/60 s make one second, so about 10 HP is lost from the starting 100.
        Frames(60);

        Assert.InRange(player.GetComponent<playerHP>().getHP(), 89f, 92f);   // 10 a second
        // The rocket starts at 100 like the player, so equal values show the beam deals both the
        // same damage.
        Assert.Equal(player.GetComponent<playerHP>().getHP(), rocket.curHealth);
    }

    [Fact]
    public void RegenerationAddsHalfTheRateEveryHalfSecondUpToMaxHP()
    {
        gm.selectedEquipment = 1;                    // Med kit: maxHP 120, healthRegen 1
        gm.playerHP = 118;
        Player(Vector3.zero);
        var hp = player.GetComponent<playerHP>();
        // 32 frames are about 0.53 s, enough for one half-second tick adding half of healthRegen
        // 1: 118 + 0.5 = 118.5.
        Frames(32);
        Assert.Equal(118.5f, hp.getHP(), 3);
        Assert.Equal(0f, blood.GetComponent<CanvasGroup>().alpha);
        // 180 more frames, 3 s, would add six ticks (3 HP) and reach 121.5, but HP is held at
        // maxHP 120.
        Frames(180);
        Assert.Equal(120f, hp.getHP(), 3);
    }

    [Fact]
    public void HealthStopsAtZeroAndEndsTheGame()
    {
        Player(Vector3.zero);
        Frames(1);
        // -150 takes the starting 100 HP well below zero; the value is clamped at 0 and every bar
        // segment's fill width drops to 0.
        player.GetComponent<playerHP>().setHP(-150);

        Assert.Equal(0f, player.GetComponent<playerHP>().getHP());
        Assert.True(gm.isGameOver && gm.isPaused);
        Assert.All(hpContainer.GetComponentsInChildren<RectTransform>().Where(r => r.name == "hpamount"), r => Assert.Equal(0f, r.sizeDelta.x));
    }
}
