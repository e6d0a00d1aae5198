/*
 * Fires each weapon type through the player's arm and checks what comes out. The tests read the
 * spawned projectile with its damage and speed, the ammo or heat counters in curAmmo and maxAmmo,
 * the shot counter, the sound, and the recoil on the player's rigidbody. Later tests cover the
 * timing that links these: fire-rate cooldowns, manual and automatic reloads with their score
 * malus, overheating and cooling, charging, crits and locked controls. Frame counts are chosen
 * around each expected time at 1/60 s a frame, so a test checks both just before and just after a
 * timer runs out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 15: holding Fire1 with each of the eight weapon types, aimed right with the mouse; the
/// default loadout adds Soldier's bulletDmg 2, Ammo belt's ammo x 1.25 and Work gloves' reloadSpeed x 1.1.
/// </summary>
public class WeaponTests : LevelRig
{
    /// <summary>
    /// Aims right at (8, 0) and keeps Fire held for all the given frames, so automatic weapons keep
    /// firing; returns the selected weapon.
    /// </summary>
    Weapons Hold(string type, int frames)
    {
        var weapon = Select(type);
        Player(Vector3.zero);
        Aim(new Vector3(8, 0, 0));
        Fire(true);
        Frames(frames);
        return weapon;
    }

    /// <summary>
    /// The player's horizontal velocity; with aim to the right, recoil shows as a negative value.
    /// </summary>
    float Push => player.GetComponent<Rigidbody2D>().velocity.x;

    [Fact]
    public void DefaultGunFiresABulletWithTheStatsAppliedAndCountsTheShot()
    {
        Hold("gun", 1);

        var shot = Spawned<bullet>().Single();
        // The 12 already includes the loadout's bulletDmg 2.
        Assert.Equal(12f, shot.damage);
        Assert.Equal("Player", shot.shooterTag);
        Assert.Equal(25f, shot.GetComponent<shootBullet>().speed);
        // One round is used from a 15-round magazine, the size after the Ammo belt's x 1.25.
        Assert.Equal("14", curAmmo.text);
        Assert.Equal("15", maxAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("gun1"));
        Assert.True(Push < 0);
    }

    [Fact]
    public void FlamethrowerSpraysFlamesSharingTheDamageAndDrainsAmmoOncePerInterval()
    {
        Hold("ft", 6);

        var flames = Spawned<fire>();
        // Six frames produce three flames, yet shotsFired counts 1, because ammo drains once per
        // interval rather than once per flame.
        Assert.Equal(3, flames.Length);
        Assert.All(flames, f => Assert.Equal(2f, f.damage));        // 8 / 4 particles
        Assert.All(flames, f => Assert.Equal(0.5f, f.maxTimer, 4)); // 0.1 x speed 5
        Assert.All(flames, f => Assert.Equal(15f, f.GetComponent<shootBullet>().speed));
        Assert.Equal("61", curAmmo.text);
        Assert.Equal("62", maxAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("flamethrower"));
        // After a release and a fresh 60-frame hold, the flamethrower sound is playing again.
        Fire(false);
        Frames(10);
        Fire(true);
        Frames(60);
        Assert.True(Playing("flamethrower"));
    }

    [Fact]
    public void RocketLauncherLaunchesARocketThatFliesToTheTarget()
    {
        Hold("rl", 2);

        var shot = Spawned<rocket>().Single();
        Assert.Equal(60f, shot.damage);
        Assert.Equal(15f, shot.speed);
        Assert.Equal("Player", shot.shooterTag);
        Assert.Equal("3", curAmmo.text);
        Assert.Equal("4", maxAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("rocket-launch"));
        // The rocket's recoil is strong, below -4, while the gun's is only just below 0.
        Assert.True(Push < -4);
        Fire(false);
        Frames(20);
        Assert.True(shot.transform.position.x > 3);
        // At zero decimal places the rocket stays level at y 0, flying straight at the target.
        Assert.Equal(0f, shot.transform.position.y, 0);
    }

    [Fact]
    public void GrenadeLauncherLobsAGrenadeWithJitteredSpeed()
    {
        Hold("gl", 1);

        var shot = Spawned<grenadeProjectile>().Single();
        Assert.Equal(50f, shot.damage);
        // Speed is jittered around 15, within 1 either way.
        Assert.InRange(shot.speed, 14f, 16f);
        Assert.Equal("4", curAmmo.text);
        Assert.Equal("5", maxAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("grenade-launch"));
        Assert.True(Push < 0);
        Fire(false);
        Frames(30);
        Assert.True(shot.transform.position.x > 4);
        // After 30 frames, 0.5 s, the grenade has travelled right but fallen below its launch
        // height.
        Assert.True(shot.transform.position.y < 0);
    }

    [Fact]
    public void LaserGunFiresALaserBoltWithLaserDamage()
    {
        Hold("lg", 1);

        var shot = Spawned<bullet>().Single();
        Assert.Equal(15f, shot.damage);
        Assert.Equal(40f, shot.GetComponent<shootBullet>().speed);
        Assert.Equal("11", curAmmo.text);
        Assert.Equal("12", maxAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("laser-player-single-shot"));
        Assert.True(Push < 0);
    }

    [Fact]
    public void RayGunHoldsABeamUpToTheWallBurnsWhereItIsAimedAndHidesItOnRelease()
    {
        // A wall 1 wide centred at x 6 has its face at 5.5, so the enemy at x 3 lies inside the
        // beam.
        Ground(new Vector3(6, 0, 0), new Vector2(1, 4));
        var (left, right) = (Enemy(new Vector3(-3, 0, 0)), Enemy(new Vector3(3, 0, 0)));
        Hold("rg", 1);

        var ray = fireArm.GetComponentsInChildren<laserDamage>().Single();
        Assert.Equal(30f, ray.damage);                        // 60 x shotAmount 1 x fireRate 0.5
        Assert.Equal(4.5f * 46, ray.transform.localScale.x, 2); // fire point at x 1, wall from 5.5
        Assert.Equal("11", curAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("laser-player"));
        Assert.True(Push < 0);
        Frames(10);
        Assert.True(right.curHealth < 100);
        // The enemy behind the player is unhurt while the beam points right.
        Assert.Equal(100, left.curHealth);

        // Aimed left, the arm turns and the beam burns the enemy on that side only.
        Aim(new Vector3(-8, 0, 0));
        // Ten frames let the arm turn; the right enemy's health is sampled only after that.
        Frames(10);
        float burnt = right.curHealth;
        Frames(10);
        Assert.Equal(burnt, right.curHealth);
        Assert.True(left.curHealth < 100);
        // The recoil has flipped to push the player right.
        Assert.True(Push > 0);
        Fire(false);
        Frames(1);
        Assert.False(ray.gameObject.activeSelf);
    }

    [Fact]
    public void OverheatingLaserHeatsUpWithEachShotAndCoolsDown()
    {
        Hold("ohlg", 1);

        Assert.Equal(10f, Spawned<bullet>().Single().damage);
        // For this weapon curAmmo shows heat: one shot adds 10 of the 125 maximum.
        Assert.Equal("10", curAmmo.text);
        Assert.Equal("125", maxAmmo.text);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("laser-player-single-shot"));
        Assert.True(Push < 0);
        Fire(false);
        Frames(30);
        // Thirty frames after release, the heat is back to 0.
        Assert.Equal("0", curAmmo.text);
    }

    [Fact]
    public void ChargingLaserChargesWhileHeldAndFiresAtFullCharge()
    {
        var weapon = Hold("clg", 30);

        var glow = fireArm.GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "glow");
        Assert.Equal("93", curAmmo.text);                       // EaseOutQuad(0, 125, 0.5)
        // Halfway through charging, the glow is a quarter opaque.
        Assert.Equal(0.25f, glow.color.a, 2);
        Assert.True(Playing("laser-charge-player"));
        Assert.Empty(Spawned<bullet>());
        // 62 frames in all, about 1.03 s, reach full charge, and the shot fires with no release
        // needed.
        Frames(32);
        var shot = Spawned<bullet>().Single();
        Assert.Equal(60f, shot.damage);
        Assert.Equal(50f, shot.GetComponent<shootBullet>().speed);
        Assert.Equal(1, gm.shotsFired);
        Assert.True(Playing("laser-player-single-shot"));
        Assert.True(Push < 0);
    }

    [Fact]
    public void OverheatingLaserLocksAtFullHeatShowsReloadingAndUnlocksWhenCool()
    {
        Hold("ohlg", 1);
        // Steps up to 600 frames, 10 s, until heat locks the weapon; the cap ends the loop if it
        // never does.
        for (int i = 0; i < 600 && !gm.isLoading; i++) Frames(1);

        Assert.True(gm.isLoading);
        Assert.Equal("125", curAmmo.text);
        Assert.True(Playing("overheated1"));
        Assert.True(reloading.activeSelf);
        int shots = gm.shotsFired;
        // While the weapon is locked, a second of held fire adds no shots.
        Frames(60);
        Assert.Equal(shots, gm.shotsFired);
        // Waits, again capped at 600 frames, for the lock to lift; heat has then cooled to 0, and
        // the still-held trigger fires within 2 frames.
        for (int i = 0; i < 600 && gm.isLoading; i++) Frames(1);
        Assert.Equal("0", curAmmo.text);
        Frames(2);
        Assert.True(gm.shotsFired > shots);
    }

    [Fact]
    public void ReloadRefillsTheMagazineAfterTheReloadTimeTakesTheMalusAndShowsReloading()
    {
        Hold("gun", 1);
        Fire(false);
        // Reload is pressed with 14 of 15 rounds left, and curAmmo shows 0 at once.
        Press("Reload");

        Assert.Equal("0", curAmmo.text);
        Assert.True(gm.isLoading);
        Assert.True(reloading.activeSelf);
        Assert.False(crosshair.activeSelf);
        Assert.True(Playing("reload1"));
        Frames(78);                                  // 1.5 s / 1.1 = 1.36 s
        Assert.Equal("0", curAmmo.text);
        // 84 frames (1.4 s) pass the 1.36 s reload time; 78 frames (1.3 s) did not.
        Frames(6);
        Assert.Equal("15", curAmmo.text);
        // The reload takes 10 points from the starting score of 500.
        Assert.Equal(490, gm.score);
        Assert.False(gm.isLoading);
        Assert.False(reloading.activeSelf);
    }

    [Fact]
    public void AnEmptyMagazineReloadsByItselfHoldsFireMeanwhileAndThenFiresAtOnce()
    {
        Hold("gun", 1);
        // Holding fire empties the magazine; the loop stops at 600 frames if it never does.
        for (int i = 0; i < 600 && curAmmo.text != "0"; i++) Frames(1);
        Frames(1);

        // Fifteen shots use one round each, and the reload then starts by itself.
        Assert.Equal(15, gm.shotsFired);
        Assert.True(gm.isLoading);
        Frames(80);
        Assert.Equal(15, gm.shotsFired);
        // After 85 frames of reload, about 1.42 s, the held trigger fires straight away, leaving
        // 14.
        Frames(5);
        Assert.Equal(16, gm.shotsFired);
        Assert.Equal("14", curAmmo.text);
    }

    [Theory]
    [InlineData("gun")]
    [InlineData("ohlg")]
    public void ReloadIsIgnoredWithAFullMagazineAndByWeaponsThatNeverReload(string type)
    {
        Select(type);
        Player(Vector3.zero);
        // The gun starts full and the ohlg has no magazine to refill, so Reload changes nothing
        // and costs no score.
        Frames(1);
        string ammo = curAmmo.text;
        Press("Reload");
        Frames(120);
        Assert.Equal(ammo, curAmmo.text);
        Assert.False(gm.isLoading);
        Assert.Equal(500, gm.score);
    }

    [Fact]
    public void HoldingFiresOncePerFireRateAndTheCooldownRunsOnWhileReleased()
    {
        Hold("gun", 50);
        Assert.Equal(4, gm.shotsFired);              // frames 1, 17, 33 and 49
        Fire(false);
        // The last shot was at frame 49, so pressing again at frame 56 comes only 7 frames later,
        // inside the 16-frame cooldown.
        Frames(5);
        Fire(true);
        Frames(1);
        Assert.Equal(4, gm.shotsFired);
        Fire(false);
        // Twenty more frames put the press at frame 78, 29 frames after the last shot, so it fires
        // at once; the cooldown kept running while fire was released.
        Frames(20);
        Fire(true);
        Frames(1);
        Assert.Equal(5, gm.shotsFired);
    }

    [Fact]
    public void ACritStatOfOneMakesEveryShotACritWithCritDamageAndPinkTint()
    {
        // A crit stat of 1 makes every shot roll a crit.
        stats.instance.baseStats.Single(s => s.stat == "crit").value = 1;
        Hold("gun", 1);

        var shot = Spawned<bullet>().Single();
        Assert.Equal(24f, shot.damage);              // 12 x critDmg 2
        // Crits are tinted pink: full red, with 0.7 green and blue.
        Assert.Equal(new Color(1, 0.7f, 0.7f, 1), shot.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void ControlsLockedStopsFiringAndFadesTheFlamethrowerSound()
    {
        Hold("ft", 2);
        // Controls are locked while fire is held, and 70 frames outlast the flames' 0.5 s life, so
        // none remain.
        gm.lockPlayerControls = true;
        Frames(70);

        Assert.Equal(1, gm.shotsFired);
        Assert.False(Playing("flamethrower"));
        Assert.Empty(Spawned<fire>());
        gm.lockPlayerControls = false;
        // Two frames after unlocking, the still-held trigger sprays flames again.
        Frames(2);
        Assert.NotEmpty(Spawned<fire>());
    }

    [Fact]
    public void ChargingLaserReleasedEarlyDrainsItsChargeWithoutFiring()
    {
        Hold("clg", 30);
        Fire(false);
        // Thirty-one frames after an early release the charge has drained to 0 and the glow is
        // gone, with no shot fired.
        Frames(31);

        Assert.False(Playing("laser-charge-player"));
        Assert.Equal("0", curAmmo.text);
        Assert.Equal(0f, fireArm.GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "glow").color.a, 3);
        Assert.Equal(0, gm.shotsFired);
        // The charge sound stays off afterwards too.
        Frames(40);
        Assert.False(Playing("laser-charge-player"));
    }
}
