/*
 * Builds small boss arenas out of scene objects and steps simulated time with the rig's Run and
 * Frames, asserting on positions, active flags, tooltips and spawned objects. Every test starts
 * with Arena, which also seeds Random. The boss is then put together through Boss and the part
 * builders, which place child points, sensors and prefabs on it and hand them to Link. RunRockets
 * fills the shared rockets set on every step, so a count covers rockets that are already gone.
 * Tests that keep running after AssertStopsWhilePaused reset isPaused first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// Jobs 42 to 47: each boss waits for the player in its arena, announces itself, runs its actions
/// and freezes while paused. Random is seeded so the actions come in a fixed order.
/// </summary>
public class BossTests : EnemyRig
{
    /// <summary>
    /// This set only ever grows, because RunRockets adds the Rocket-tagged objects it finds on each
    /// step. Its count therefore includes rockets that no longer exist when it is read.
    /// </summary>
    readonly HashSet<GameObject> rockets = new HashSet<GameObject>();

    /// <summary>Seeds Random; a floor (top at y 0) between walls at ±halfWidth, and the arena trigger inside.</summary>
    GameObject Arena(float halfWidth, float height)
    {
        // Random is seeded before anything is built, so the boss scripts draw the same sequence on
        // every run. The phase-two paladin test and the star volley test reseed later to get a
        // different sequence.
        Random.InitState(7);
        // The floor is 2 thick and centred at y -1, so its top is at y 0. With halfWidth 15 it is
        // 32 wide and reaches x ±16, under both walls.
        Ground(new Vector3(0, -1), new Vector2(2 * halfWidth + 2, 2));
        // The walls are 2 wide and centred at ±halfWidth, so their inner faces sit at ±(halfWidth
        // - 1), which is ±14 for halfWidth 15. They rise from y 0 to height.
        Ground(new Vector3(-halfWidth, height / 2), new Vector2(2, height));
        Ground(new Vector3(halfWidth, height / 2), new Vector2(2, height));
        var arena = Make("bossContainer", new Vector3(0, height / 2), typeof(BoxCollider2D), typeof(colliderCheck));
        // A width of 2 * halfWidth - 2 makes the trigger span exactly the gap between the walls'
        // inner faces: x -14 to 14 for halfWidth 15, and y 0 to height.
        arena.GetComponent<BoxCollider2D>().size = new Vector2(2 * halfWidth - 2, height);
        arena.GetComponent<BoxCollider2D>().isTrigger = true;
        return arena;
    }

    GameObject Boss(string name, Vector3 position, Vector2 size, float health, GameObject arena, Type script)
    {
        var boss = Enemy(name, position, size, health, typeof(SpriteRenderer), script);
        Link(boss, "bossContainer", arena);
        Link(boss, name, boss);
        return boss;
    }

    /// <summary>Rocket asset: a shootable "Rocket" body that senses what it hits, and its blast radius.</summary>
    GameObject RocketPrefab(GameObject shooter)
    {
        var rocket = Prefab("rocket", typeof(Rigidbody2D), typeof(rocket));
        // The Rocket tag goes on this child, not on the rocket root, so Tagged("Rocket") returns
        // these bodies.
        var body = Sensor(rocket, "imgObject", Vector3.zero, new Vector2(0.4f, 0.4f), typeof(colliderCheck));
        body.AddComponent<rocketHP>();
        body.tag = "Rocket";
        Blast(rocket, 2);
        Link(shooter, "rocket", rocket);
        return rocket;
    }

    /// <summary>The explosionRadius trigger that lists who stands in a blast.</summary>
    void Blast(GameObject owner, float radius)
    {
        // Because the circle is a trigger, its overlaps send OnTrigger messages rather than
        // OnCollision ones, and raycasts pass through it.
        var blast = Child(owner, "dmgRadius", Vector3.zero, typeof(CircleCollider2D), typeof(explosionRadius));
        blast.GetComponent<CircleCollider2D>().radius = radius;
        blast.GetComponent<CircleCollider2D>().isTrigger = true;
        Link(owner, "dmgRadius", blast);
    }

    /// <summary>A gun pointing down (rotation 0) with its fire point and a target point below it.</summary>
    GameObject Gun(GameObject owner, string name, Vector3 localPosition)
    {
        var gun = Point(owner, name, localPosition);
        // At rotation 0 the fire point is 0.5 below the gun and the target 1.5 below, so the line
        // from one to the other points straight down. Turning the gun turns both points with it.
        Point(gun, "firePoint", new Vector3(0, -0.5f), "firePoints");
        Point(gun, "targetPoint", new Vector3(0, -1.5f), "targetPoints");
        return gun;
    }

    /// <summary>A laser on owner pointing along angle (degrees, 0 = right), with its charge, beam and contact sprites.</summary>
    laser Laser(GameObject owner, Vector3 localPosition, float angle)
    {
        var go = Child(owner, "laser", localPosition, typeof(laser));
        // The Euler z angle is in degrees: 0 points the local x axis right, -90 points it down and
        // 90 points it up.
        go.transform.localRotation = Quaternion.Euler(0, 0, angle);
        var laser = go.GetComponent<laser>();
        laser.laserCharge = Child(go, "charge", Vector3.zero, typeof(SpriteRenderer));
        laser.laserBeam = Child(go, "beam", Vector3.zero, typeof(BoxCollider2D), typeof(laserDamage));
        var beam = laser.laserBeam.GetComponent<BoxCollider2D>();
        (beam.isTrigger, beam.size, beam.offset) = (true, new Vector2(0.05f, 0.2f), new Vector2(0.025f, 0)); // 1/20 long at scale 1
        laser.laserContact = Child(go, "contact", Vector3.zero);
        // All three parts start inactive, so a test can tell that the laser has fired when the
        // beam's activeSelf turns true.
        foreach (var part in new[] { laser.laserCharge, laser.laserBeam, laser.laserContact }) part.SetActive(false);
        Link(owner, "laser", go);
        return laser;
    }

    /// <summary>Runs like Run and keeps every rocket seen alive.</summary>
    bool RunRockets(float seconds, Func<bool> until) => Run(seconds, () =>
    {
        rockets.UnionWith(LevelObjectTests.Tagged("Rocket"));
        return until();
    });

    [Fact]
    public void ShoverAppearsWhenThePlayerEntersFallsDrivesAtThePlayerRamsAndFiresRocketVolleys()
    {
        var arena = Arena(30, 20);
        var player = Player(new Vector3(-5, 1));
        // The shover starts inactive at the top of the arena, y 20. It is expected to become
        // active only after the player enters the activate trigger.
        var shover = Boss("shover", new Vector3(15, 20), new Vector2(3, 2), 1000, arena, typeof(shover1));
        Sensor(shover, "frontCheck", new Vector3(1.8f, 0), new Vector2(1, 1.6f), typeof(frontCheck));
        Point(shover, "rocketSpawn", new Vector3(0, 1.2f));
        // Another enemy just ahead of the player, which it touches while its front check sees them.
        Enemy("other", new Vector3(0.9f, 1), new Vector2(0.2f, 2), 10);
        RocketPrefab(shover);
        // A 2 by 4 trigger centred at (0, 1) covers x -1 to 1 and y -1 to 3. The player at x -5 is
        // outside it, and moving him to (0, 1) puts him inside.
        var trigger = Make("activate", new Vector3(0, 1), typeof(BoxCollider2D), typeof(shover1activate));
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(2, 4);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        Link(trigger, "shover", shover);

        Run(0.5f);
        Assert.False(shover.activeSelf);
        Assert.Empty(gm.tooltips);
        player.transform.position = new Vector3(0, 1);
        Run(0.1f);
        // The activate trigger is expected to be destroyed once it has been used, so it then
        // compares equal to null.
        Assert.True(shover.activeSelf && gm.lockPlayerControls && trigger == null);
        Assert.Contains("Boss Shover", gm.tooltips);

        Assert.True(Run(2, () => !gm.lockPlayerControls));
        Assert.InRange(shover.transform.position.y, 1.5f, 2.6f);
        Run(1);
        // Driving toward the player on the left should move the shover below its starting x of 15
        // within this second, but not past 10.
        Assert.InRange(shover.transform.position.x, 10f, 14.9f);
        AssertStopsWhilePaused(shover);
        gm.isPaused = false;

        Assert.True(Run(5, () => HP(player) < 100));
        Assert.Equal(95f, HP(player));
        // Exact equality relies on the stub's Rigidbody2D, which changes velocity only through
        // drag and adds no gravity.
        Assert.Equal(new Vector2(-20, 20), player.GetComponent<Rigidbody2D>().velocity);
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        player.transform.position = new Vector3(-20, 10);
        Assert.True(RunRockets(6, () => rockets.Count >= 5));
    }

    /// <summary>The paladin on the floor at x, with his gun, sensors and bullet.</summary>
    GameObject Paladin(GameObject arena, float x)
    {
        // A height of 3 centred at y 1.6 puts his feet at y 0.1, just above the floor top at 0.
        var paladin = Boss("paladin", new Vector3(x, 1.6f), new Vector2(2, 3), 300, arena, typeof(paladin1));
        var gun = Point(paladin, "gun", new Vector3(0, 1));
        // The gun faces left at rotation 0, with the fire point 1 to its left and the target 2 to
        // its left.
        Point(gun, "firePoint", new Vector3(-1, 0));
        Point(gun, "targetPoint", new Vector3(-2, 0));
        // This sensor is centred 1.2 left of and 1.7 below the paladin, at world y -0.1 with a
        // height of 0.4. It spans y -0.3 to 0.1, so it overlaps the floor top on his left, the
        // side the front check also faces.
        Sensor(paladin, "groundCheck", new Vector3(-1.2f, -1.7f), new Vector2(0.4f, 0.4f), typeof(groundCheck));
        Sensor(paladin, "frontCheck", new Vector3(-1.3f, 0), new Vector2(0.6f, 2), typeof(frontCheck));
        BulletPrefab(paladin);
        return paladin;
    }

    [Fact]
    public void PaladinChargesShootsAtThePlayerAndLosesItsGunInPhaseTwo()
    {
        var arena = Arena(15, 10);
        var player = Player(new Vector3(-6, 5));
        var paladin = Paladin(arena, 5);
        var phase2 = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        paladin.GetComponent<paladin1>().paladin2 = phase2;
        var gun = paladin.GetComponent<paladin1>().gun;

        // Above his charges, the player is reached only by his bullets.
        bool moved = false;
        // moved latches: once he has been more than 3 from his start at x 5, it stays true even if
        // he walks back.
        Assert.True(Run(40, () => (moved |= Math.Abs(paladin.transform.position.x - 5) > 3) && HP(player) < 100));
        Assert.Contains("Boss Paladin", gm.tooltips);
        Assert.Equal(0f, HP(player) % 10);
        AssertStopsWhilePaused(paladin, gun);
        gm.isPaused = false;

        // Taking 250 from the 300 passed to Boss leaves 50.
        paladin.GetComponent<enemyHP>().damageEnemy(250);
        Assert.True(Run(10, () => !gun.activeSelf));
        Assert.Same(phase2, paladin.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void PaladinInPhaseTwoChargesAgainAfterARepositionEndedAtTheWall()
    {
        var arena = Arena(15, 10);
        // Above the arena until he is down to phase two.
        var player = Player(new Vector3(-6, 15));
        var paladin = Paladin(arena, 10);
        Frames(1);
        paladin.GetComponent<enemyHP>().damageEnemy(250);
        player.transform.position = new Vector3(-6, 5);
        // Seeded so that he idles, repositions into the right wall, then charges.
        Random.InitState(56);
        // He starts at x 10 and the right wall's inner face is at 14, so x above 12 means he has
        // moved against that wall. Dropping below 8 afterwards means the following charge carried
        // him back to the left.
        Assert.True(Run(2, () => paladin.transform.position.x > 12));
        Assert.True(Run(1.5f, () => paladin.transform.position.x < 8));
    }

    [Fact]
    public void QueenSlidesFiresAimedVolleysAndSpawnsMinionsThatSinkShootAndExplodeOnThePlayer()
    {
        var arena = Arena(15, 14);
        var player = Player(new Vector3(0, 1));
        var queen = Boss("queen", new Vector3(0, 9), new Vector2(3, 2), 2000, arena, typeof(queen1));
        // Both guns start pointing straight down, one on each side of the queen at world y 8.
        var guns = new[] { Gun(queen, "gunLeft", new Vector3(-1, -1)), Gun(queen, "gunRight", new Vector3(1, -1)) };
        Point(queen, "spawn", new Vector3(0, -1.5f));
        BulletPrefab(queen);
        var child = Prefab("queenchild", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(queen1Child));
        // The Enemy tag makes each spawned minion show up in Tagged("Enemy") next to the queen.
        child.tag = "Enemy";
        Sensor(child, "playerTrigger", Vector3.zero, new Vector2(1, 1), typeof(colliderCheck));
        Blast(child, 3);
        Gun(child, "gun0", new Vector3(-0.5f, 0));
        Gun(child, "gun1", new Vector3(0.5f, 0));
        BulletPrefab(child);
        Link(queen, "queenchild", child);

        Run(1);
        Assert.Contains("Boss Queen", gm.tooltips);
        Assert.NotEqual(0f, queen.transform.position.x);
        AssertStopsWhilePaused(queen);
        gm.isPaused = false;
        // At a steady 50 frames a second, both guns turn toward him.
        for (int i = 0; i < 150 && guns.Any(g => g.transform.localEulerAngles.z == 0); i++) Frames(1, 0.02f);
        Assert.All(guns, g => Assert.NotEqual(0f, g.transform.localEulerAngles.z));
        Assert.True(Run(15, () => HP(player) < 100));
        Assert.Equal(90f, HP(player));

        // Above the guns, which turn at most 60 degrees from straight down, no shot reaches him.
        player.transform.position = new Vector3(0, 13);
        Assert.True(Run(15, () => LevelObjectTests.Tagged("Enemy").Length > 1));
        // Single also asserts that exactly one minion besides the queen exists at this point.
        var minion = LevelObjectTests.Tagged("Enemy").Single(e => e != queen);
        float spawnedAt = minion.transform.position.y;
        Run(1);
        Assert.True(minion.transform.position.y < spawnedAt);
        float hp = HP(player);
        // Putting the player on the minion's position places him inside both its 1 by 1
        // playerTrigger and its blast radius of 3.
        player.transform.position = minion.transform.position;
        Run(0.1f);
        Assert.True(minion == null);
        Assert.Equal(hp - 20, HP(player));
    }

    [Fact]
    public void RailblazerRepositionsSweepsItsLaserAndRainsRocketsWhileThePlayerIsInItsArena()
    {
        var arena = Arena(15, 14);
        var player = Player(new Vector3(0, 1));
        var railblazer = Boss("railblazer", new Vector3(0, 9), new Vector2(3, 2), 2000, arena, typeof(railblazer1));
        var gun = Point(railblazer, "gun", new Vector3(0, -1));
        Point(gun, "firePoint", new Vector3(0, -0.5f));
        // The laser is mounted 0.5 below the gun at -90 degrees, so its beam points down toward
        // the floor.
        var laser = Laser(gun, new Vector3(0, -0.5f), -90);
        Point(railblazer, "rocketSpawn", new Vector3(0, 1));
        RocketPrefab(railblazer);
        // The body's half width is 1.5, so each sensor, 0.5 wide and centred 1.75 out, spans 1.5
        // to 2 from the centre, just beyond that side.
        Sensor(railblazer, "checkLeft", new Vector3(-1.75f, 0), new Vector2(0.5f, 1), typeof(colliderCheck));
        Sensor(railblazer, "checkRight", new Vector3(1.75f, 0), new Vector2(0.5f, 1), typeof(colliderCheck));

        // The beam, turned from the laser's x toward the player below, burns him while no rocket flies.
        bool beam = false, moved = false, burned = false, rocketsFlew = false;
        float hp = HP(player);
        Assert.True(RunRockets(60, () =>
        {
            beam |= laser.laserBeam.activeSelf;
            moved |= Math.Abs(railblazer.transform.position.x) > 3;
            // hp and rocketsFlew still hold the previous step's values here. A drop in HP(player)
            // therefore counts as a burn only if the beam is active and no Rocket-tagged object
            // existed on the step before.
            burned |= laser.laserBeam.activeSelf && !rocketsFlew && HP(player) < hp;
            (hp, rocketsFlew) = (HP(player), LevelObjectTests.Tagged("Rocket").Length > 0);
            return beam && moved && burned && rockets.Count > 0;
        }));
        Assert.Contains("Boss Railblazer", gm.tooltips);
        AssertStopsWhilePaused(railblazer, gun);
    }

    /// <summary>The star high in the arena, with its four fire points and lasers and its bullet.</summary>
    GameObject Star(GameObject arena)
    {
        var star = Boss("star", new Vector3(0, 8), new Vector2(3, 3), 3000, arena, typeof(star1));
        var script = star.GetComponent<star1>();
        script.firePoint = new GameObject[4];
        script.targetPoint = new GameObject[4];
        script.laser = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // i = 0 to 3 gives angles 90, 0, -90 and -180, which point up, right, down and left.
            // The fire point sits 2 out and the target 4 out along each, and the laser at the same
            // angle points outward.
            var direction = Quaternion.Euler(0, 0, 90 - 90 * i) * Vector3.right;
            Point(star, "firePoint", direction * 2);
            Point(star, "targetPoint", direction * 4);
            Laser(star, direction * 2, 90 - 90 * i);
        }
        BulletPrefab(star);
        return star;
    }

    [Fact]
    public void StarSpinsFiresFromItsFourPointsFiresLasersAndDropsCapsulesEveryTenSeconds()
    {
        var arena = Arena(15, 14);
        Player(new Vector3(0, 1));
        var star = Star(arena);
        var capsule = Prefab("capsule");
        capsule.tag = "Enemy";
        Link(star, "capsule", capsule);

        bool lasers = false;
        Assert.True(Run(30, () =>
        {
            lasers |= star.GetComponentsInChildren<laser>().Any(l => l.laserBeam.activeSelf);
            return fired.Any(b => b) && lasers && star.transform.eulerAngles.z != 0;
        }));
        Assert.Contains("Boss Star", gm.tooltips);
        // Every shot flies outward, from its fire point away from the star.
        var shots = fired.Where(b => b).ToDictionary(b => b, b => Vector3.Distance(b.transform.position, star.transform.position));
        Frames(2);
        Assert.All(shots.Keys.Where(b => b), b => Assert.True(Vector3.Distance(b.transform.position, star.transform.position) > shots[b]));
        AssertStopsWhilePaused(star);
        gm.isPaused = false;
        Assert.True(Run(10, () => LevelObjectTests.Tagged("Enemy").Length > 1));
        foreach (var drop in LevelObjectTests.Tagged("Enemy").Where(e => e != star))
        {
            Assert.Equal(58f, drop.transform.position.y);
            Assert.InRange(drop.transform.position.x, -12f, 12f);
        }
    }

    [Fact]
    public void StarFiresAVolleyInEachRoundOfAnAttack()
    {
        var arena = Arena(15, 14);
        Player(new Vector3(0, 1));
        var star = Star(arena);
        // Seeded so that its first attack is three rounds of shots in every direction.
        Random.InitState(66);
        Run(2);
        // Three rounds from four fire points give 3 × 4 = 12 shots within the 2 seconds.
        Assert.Equal(12, fired.Count);
    }

    [Fact]
    public void HivemindLosesATowerBottomFirstAtEachHealthThresholdButNotWhilePaused()
    {
        var arena = Arena(15, 14);
        Player(new Vector3(-8, 1));
        var hivemind = Boss("hivemind", new Vector3(5, 5), new Vector2(4, 10), 1500, arena, typeof(hivemind1));
        // The towers run from top to bottom: index 0 at y 3, index 1 at y 0 and index 2 at y -3.
        // Bottom first therefore means index 2 goes first.
        var towers = new[] { 3f, 0f, -3f }.Select(y => Point(hivemind, "tower", new Vector3(0, y), "towers")).ToArray();
        var health = hivemind.GetComponent<enemyHP>();
        Run(0.5f);
        Assert.Contains("Boss Star", gm.tooltips);

        // Taking 600 from 1500 leaves 900, and only the bottom tower is expected to be gone. The
        // cast to bool is false for a destroyed tower.
        health.damageEnemy(600);
        Run(0.5f);
        Assert.Equal(new[] { true, true, false }, towers.Select(t => (bool)t));
        Assert.True(LevelObjectTests.Playing("explosion1"));
        // Another 500 leaves 400. The middle tower must survive the paused second and go only
        // after play resumes.
        health.damageEnemy(500);
        gm.isPaused = true;
        Run(1);
        Assert.True(towers[1]);
        gm.isPaused = false;
        Run(0.5f);
        Assert.Equal(new[] { true, false, false }, towers.Select(t => (bool)t));
        // Another 380 leaves 20. The top tower goes, while the hivemind itself is still expected
        // to exist.
        health.damageEnemy(380);
        Run(0.5f);
        Assert.False(towers[0]);
        Assert.True(hivemind);
    }
}
