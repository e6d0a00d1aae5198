/*
 * Checks what projectiles do once they are in the level. The Shoot helper fires one weapon at an
 * enemy; other tests loose bullets directly or call the enemy's damage and heal methods. Each test
 * then steps frames and reads enemy health, the spawned projectile lists, the explosion count, the
 * kill counter and the sounds playing. The damage figures expected are 12 for the gun, 60 for the
 * rocket, 50 for the grenade, 2 a flame and 30 for the ray beam.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 19 and 20: projectiles and what they do on a hit, and enemy death.</summary>
public class ProjectileTests : LevelRig
{
    /// <summary>
    /// Taps fire for exactly one frame and then releases it, giving a single shot that flies for
    /// the given frames. With frames 0 the trigger is already released, so callers press Fire again
    /// to hold it.
    /// </summary>
    enemyHP Shoot(string type, Vector3 target, int frames)
    {
        Select(type);
        Player(Vector3.zero);
        var foe = Enemy(target);
        Aim(target);
        Fire(true);
        Frames(1);
        Fire(false);
        Frames(frames);
        return foe;
    }

    [Fact]
    public void APlayerBulletHitsTheEnemyOnceSilentlyAndIsGone()
    {
        // The gun's 12 damage takes 100 to 88; a second hit would show as 76.
        var foe = Shoot("gun", new Vector3(5, 0, 0), 20);

        Assert.Equal(88f, foe.curHealth);
        // No bullet remains after the hit, and no hit sound plays for a player bullet, unlike an
        // enemy bullet striking the player.
        Assert.Empty(Spawned<bullet>());
        Assert.False(Playing("bullet-hit2"));
    }

    [Fact]
    public void PlayerBulletsExpireAfterOneSecondAndEnemyBulletsAfterAThird()
    {
        var mine = Loose("Player", Vector3.zero, new Vector3(0, 100, 0));
        var theirs = Loose("Enemy", Vector3.zero, new Vector3(0, 100, 0));
        // 62 frames are about 1.03 s, just past the player bullet's one-second life.
        Frames(62);
        Assert.False(mine);
        Assert.True(theirs);
        // By 82 frames, about 1.37 s, the enemy bullet is gone too.
        Frames(20);
        Assert.False(theirs);
    }

    [Fact]
    public void ShotsSpreadWithinTheirAccuracyAndDropWithGravity()
    {
        // Twenty shots fly along +x with an accuracy argument of 10 and no gravity; the bound of
        // 10.1 leaves a little room over ±10 degrees.
        var shots = Enumerable.Range(0, 20).Select(_ => Loose("", new Vector3(0, 10, 0), new Vector3(100, 10, 0), 10)).ToList();
        var dropping = Loose("", new Vector3(0, 10, 0), new Vector3(100, 10, 0), 0, 2);
        Frames(30);

        var angles = shots.Select(s => System.Math.Atan2(s.transform.position.y - 10, s.transform.position.x) * 180 / System.Math.PI).ToList();
        Assert.All(angles, a => Assert.InRange(a, -10.1, 10.1));
        // A range over 5 degrees shows the shots really scatter rather than sharing one angle.
        Assert.True(angles.Max() - angles.Min() > 5);
        // The last argument, 2, gives this shot gravity, so after 0.5 s it has dropped below its
        // start height of 10.
        Assert.True(dropping.transform.position.y < 9);
    }

    [Fact]
    public void FlamesBurnTheEnemyAndDieOutSoonAfterTheTriggerIsReleased()
    {
        var foe = Shoot("ft", new Vector3(3, 0, 0), 0);
        Fire(true);
        Frames(20);
        // Twenty frames of flames at 2 each must land between 1 and 10 hits.
        Assert.InRange(foe.curHealth, 80f, 98f);
        Assert.Equal(0f, foe.curHealth % 2);                // 2 a flame
        Fire(false);
        Frames(1);
        Assert.NotEmpty(Spawned<fire>());
        // 25 frames after release, about 0.42 s, every flame has died out.
        Frames(24);
        Assert.Empty(Spawned<fire>());
    }

    [Fact]
    public void ARocketExplodesOnTheEnemyAndHurtsEveryEnemyInItsRadius()
    {
        // near is about 1.56 units from the target at (5, 0) and far is 4 units away, so only near
        // lies in the blast radius.
        var near = Enemy(new Vector3(6, 1.2f, 0));
        var far = Enemy(new Vector3(9, 0, 0));
        var hit = Shoot("rl", new Vector3(5, 0, 0), 40);

        // 100 minus the rocket's 60 leaves 40 for both the target and near, so the blast deals
        // full damage within its radius.
        Assert.Equal(40f, hit.curHealth);
        Assert.Equal(40f, near.curHealth);
        Assert.Equal(100f, far.curHealth);
        Assert.Empty(Spawned<rocket>());
        // Each blast counts as 6 explosion objects, against 1 for an enemy death; 31 frames later
        // all are gone.
        Assert.Equal(6, Explosions);
        Assert.True(Playing("explosion1"));
        Frames(31);
        Assert.Equal(0, Explosions);
    }

    [Fact]
    public void EnemyBulletsShootDownARocketAndFlyOn()
    {
        Select("rl");
        Player(Vector3.zero);
        Aim(new Vector3(8, 0, 0));
        // An enemy bullet with speed 0 is left sitting at (4, 0), across the rocket's path toward
        // (8, 0).
        var flight = Loose("Enemy", new Vector3(4, 0, 0), new Vector3(4, -100, 0));
        flight.speed = 0;
        flight.GetComponent<bullet>().damage = 5;
        Fire(true);
        Frames(1);
        Fire(false);
        Frames(30);

        Assert.Empty(Spawned<rocket>());
        Assert.Equal(6, Explosions);
        // The rocket blew up on the bullet, yet the bullet itself survives.
        Assert.True(flight);
    }

    [Fact]
    public void AGrenadeExplodesOnTheGroundAndHurtsEnemiesInItsRadiusOnly()
    {
        // The floor spans y -2.5 to -1.5, and the grenade aimed at (4, -2) lands on it.
        Ground(new Vector3(5, -2, 0), new Vector2(20, 1));
        var near = Enemy(new Vector3(4.5f, -1, 0));
        var far = Enemy(new Vector3(8, -1, 0));
        Shoot("gl", new Vector3(4, -2, 0), 30);

        Assert.Empty(Spawned<grenadeProjectile>());
        // near is 0.5 across from the target and loses the grenade's full 50; far, 4 units away,
        // is untouched.
        Assert.Equal(50f, near.curHealth);
        Assert.Equal(100f, far.curHealth);
        Assert.Equal(6, Explosions);
    }

    [Fact]
    public void TheRayBeamHurtsEachEnemyInItByATwentiethOfItsDamageEachTick()
    {
        // near stands between the player and the target, inside the beam.
        var near = Enemy(new Vector3(2, 0, 0));
        var foe = Shoot("rg", new Vector3(4, 0, 0), 0);
        Fire(true);
        Frames(60);
        Fire(false);
        Frames(1);

        Assert.Equal(0f, (100 - foe.curHealth) % 1.5f, 3);   // 30 / 20 a tick
        Assert.InRange(foe.curHealth, 70f, 85f);
        Assert.Equal(foe.curHealth, near.curHealth);
        float health = foe.curHealth;
        Frames(30);
        // Once the trigger is released the beam deals no more damage.
        Assert.Equal(health, foe.curHealth);
    }

    [Fact]
    public void AnEnemyDiesAtZeroHealthCountsTheKillAndExplodes()
    {
        Select("gun");
        Player(Vector3.zero);
        // 20 HP needs two 12-damage gun hits, and 40 held frames give the gun time to fire again.
        var foe = Enemy(new Vector3(4, 0, 0), 20);
        Aim(foe.transform.position);
        Fire(true);
        Frames(40);

        Assert.False(foe);
        Assert.Equal(1, gm.enemiesKilled);
        Assert.Equal(1, Explosions);
    }

    [Fact]
    public void IndestructibleEnemiesTakeNoDamageAndASecondFatalHitCountsNoKill()
    {
        var shielded = Enemy(Vector3.zero, 10);
        shielded.bIndestructable = true;
        var foe = Enemy(new Vector3(3, 0, 0), 10);
        Frames(1);
        shielded.damageEnemy(50);
        // Healing does not lift health above its starting 10.
        foe.healEnemy(5);
        Assert.Equal(10f, foe.curHealth);
        foe.damageEnemy(10);
        // This second fatal hit lands on an enemy that is already dying and must count neither a
        // second kill nor a second explosion.
        foe.damageEnemy(10);
        Frames(1);

        Assert.Equal(10f, shielded.curHealth);
        Assert.False(foe);
        Assert.Equal(1, gm.enemiesKilled);
        Assert.Equal(1, Explosions);
    }
}
