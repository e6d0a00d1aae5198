/*
 * Each test builds one enemy type with the EnemyRig helpers: a body from Enemy, trigger sensors
 * from Sensor, muzzles from Point or Barrels, and a bullet prefab linked to the shooter. It places
 * a floor and a player, steps 60 fps frames with Run, and checks position, facing, the player's HP
 * and the cumulative fired set. The bool from Run is asserted, so a condition that never arrives
 * fails the test instead of timing out quietly. AssertStopsWhilePaused comes last wherever it is
 * used, because it leaves gm.isPaused set. The final test steps single frames with Frames to check
 * the sensors' overlap flags directly.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 21 to 34: each enemy built as the level holds it, run near a player placed by the test,
/// then frozen by the pause; and the sensors' overlap counting they all rest on. Floors are
/// Ground blocks with their top at y = -0.5, under 1x1 enemies at y = 0.
/// </summary>
public class EnemyTests : EnemyRig
{
    /// <summary>
    /// Body size for every enemy here except the thin blocker in the harvester test.
    /// </summary>
    static readonly Vector2 Unit = new Vector2(1, 1);
    /// <summary>
    /// A point with z = 0, used for both world and local positions.
    /// </summary>
    static Vector3 At(float x, float y) => new Vector3(x, y);

    /// <summary>
    /// A one-unit-thick Ground block centred at y = -1, so its top is at -0.5. For example,
    /// Floor(-5, 3.37f) is centred at x = -0.815 and is 8.37 wide.
    /// </summary>
    GameObject Floor(float left, float right) => Ground(At((left + right) / 2, -1), new Vector2(right - left, 1));

    [Fact]
    public void CrawlerTurnsBackAtAWallHurtsAndPushesThePlayerAndRotatesDownAroundAnEdge()
    {
        // Two floor blocks: it meets the second while its front check already sees the player.
        Floor(-5, 3.37f);
        Floor(3.37f, 6);
        // The 1x2 wall's right face is at x = -1.5, and its bottom rests on the floor. The front
        // check sits on the crawler's left, so the crawler heads this way first.
        Ground(At(-2, 0.5f), new Vector2(1, 2));
        // A 1x2 player centred at y = 0.5 stands on the floor top at -0.5.
        var player = Player(At(4, 0.5f));
        var crawler = Enemy("crawler", At(0, 0), Unit, 10, typeof(crawler1Move));
        Sensor(crawler, "frontCheck", At(-0.6f, 0), new Vector2(0.3f, 0.3f), typeof(frontCheck));
        // Under its back, so it rotates once its body has passed the edge.
        Sensor(crawler, "groundCheck", At(0.4f, -0.6f), new Vector2(0.2f, 0.2f), typeof(groundCheck));

        // The front check's left edge is at x - 0.75, so it meets the wall face at -1.5 when the
        // crawler is at -0.75. That falls inside the asserted -1 to -0.6.
        Assert.True(Run(0.5f, () => crawler.transform.localScale.x == -1));
        Assert.InRange(crawler.transform.position.x, -1f, -0.6f);
        // After turning it heads right toward the player at x = 4. One contact must cost exactly
        // 10 of 100 HP and leave the player moving right, away from it.
        Assert.True(Run(1, () => HP(player) < 100));
        Assert.Equal(90, HP(player));
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 0);
        // The floor ends at x = 6. Dropping below the floor top means it has rotated onto the end
        // face: 270° about z, with x just beyond the edge.
        Assert.True(Run(1.5f, () => crawler.transform.position.y < -0.5f));
        Assert.Equal(270, crawler.transform.eulerAngles.z, 1);
        Assert.InRange(crawler.transform.position.x, 6.5f, 6.7f);
        AssertStopsWhilePaused(crawler);
    }

    [Fact]
    public void TransporterTurnsAtTheLedgeAndHurtsAndPushesThePlayerTheWayItDrives()
    {
        Floor(-3, 3);
        var player = Player(At(-2, 0.5f));
        // Its groundCollider hangs at local +0.6, so this enemy faces right at scale 1 and drives
        // that way first.
        var transporter = Enemy("transporter", At(0, 0), Unit, 10, typeof(transporter));
        Sensor(transporter, "bodyCollider", At(0, 0), new Vector2(1.4f, 0.8f), typeof(colliderCheck));
        Sensor(transporter, "groundCollider", At(0.6f, -0.6f), new Vector2(0.2f, 0.2f), typeof(colliderCheck));

        // The groundCollider's left edge is at x + 0.5, so it leaves the floor end at 3 when the
        // body is at 2.5. That is inside the 2.4 to 2.8 range.
        Assert.True(Run(1, () => transporter.transform.localScale.x == -1));
        Assert.InRange(transporter.transform.position.x, 2.4f, 2.8f);
        // Back on its way left toward the player at -2, the push must point left (x < 0), the
        // direction it now drives.
        Assert.True(Run(1, () => HP(player) < 100));
        Assert.Equal(90, HP(player));
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        AssertStopsWhilePaused(transporter);
    }

    [Fact]
    public void HarvesterSpeedsUpWhenItSeesThePlayerThenHurtsAndPushesThem()
    {
        // The long floor lets it walk left the whole test without meeting a ledge.
        Floor(-25, 5);
        var player = Player(At(-16, 0.5f));
        var harvester = Enemy("harvester", At(0, 0), Unit, 10, typeof(harvester1Move));
        Sensor(harvester, "frontCheck", At(-0.6f, 0), new Vector2(0.3f, 0.8f), typeof(frontCheck));
        Sensor(harvester, "groundCheck", At(-0.6f, -0.6f), new Vector2(0.2f, 0.2f), typeof(groundCheck));
        // The 10-wide player check reaches 5 units to each side. It touches the player's right
        // edge at -15.5 once the harvester is at -10.5.
        Sensor(harvester, "playerCheck", At(0, 0), new Vector2(10, 4), typeof(playerCheck));
        // Another enemy just ahead of the player, which it touches while its front check sees them.
        Enemy("other", At(-15.3f, 0), new Vector2(0.2f, 1), 10);

        // The first second lets it settle. The half second after that measures its unseen walking
        // speed.
        Run(1);
        float x = harvester.transform.position.x;
        Run(0.5f);
        // 2.5 units in 0.5 s is a speed of 5, which puts it near -7.5. Three more units to -10.5
        // take the 0.6 s named below.
        Assert.InRange(x - harvester.transform.position.x, 2.3f, 2.7f);
        // It sees the player 0.6 s later; walking on at 5 it would reach them 0.9 s after that.
        Assert.True(Run(1.3f, () => HP(player) < 100));
        Assert.Equal(90, HP(player));
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        AssertStopsWhilePaused(harvester);
    }

    [Fact]
    public void PorcupineFiresFourBulletsAtOnceHitsThePlayerAndTurnsAtTheLedge()
    {
        Floor(-10, 2);
        var player = Player(At(7, 0.5f));
        var porcupine = Enemy("porcupine", At(0, 0), Unit, 10, typeof(porcupine1));
        Sensor(porcupine, "frontCheck", At(-0.6f, 0), new Vector2(0.3f, 0.8f), typeof(frontCheck));
        Sensor(porcupine, "groundCheck", At(-0.6f, -0.6f), new Vector2(0.2f, 0.2f), typeof(groundCheck));
        Sensor(porcupine, "playerCheck", At(0, 0), new Vector2(10, 4), typeof(playerCheck));
        // Four muzzles at 0, 45, 135 and 180 degrees go into its firePoints and targetPoints
        // arrays in pairs.
        Barrels(porcupine, 0, 45, 135, 180);
        BulletPrefab(porcupine);

        // fired is checked every frame, and exactly four bullets are present when the first
        // appears. So all barrels fire in one frame.
        Assert.True(Run(2, () => fired.Count > 0));
        Assert.Equal(4, fired.Count);
        Assert.True(Run(1, () => HP(player) < 100));
        Assert.Equal(90, HP(player));
        // The ground check's right edge is at x - 0.5, so it leaves the floor end at -10 when the
        // body is at -9.5. That is inside -9.7 to -9.3.
        Assert.True(Run(2, () => porcupine.transform.localScale.x == -1));
        Assert.InRange(porcupine.transform.position.x, -9.7f, -9.3f);
        AssertStopsWhilePaused(porcupine);
    }

    [Fact]
    public void StriderPatrolsBetweenItsTurnMarkersAndFiresSixBarrelsAtOnceAtThePlayer()
    {
        // A ceiling and a floor whose inner faces are at y = ±1.53, with no side walls. The
        // strider therefore patrols vertically.
        Ground(At(0, 2.03f), new Vector2(4, 1));
        Ground(At(0, -2.03f), new Vector2(4, 1));
        var player = Player(At(-6, 0));
        var strider = Enemy("strider", At(0, 0), Unit, 10, typeof(strider1));
        // Each 0.3-high check's far edge is 0.75 from the centre. It reaches a face at ±1.53 when
        // the body is at ±0.78.
        Sensor(strider, "frontCheck1", At(0, 0.6f), new Vector2(0.8f, 0.3f), typeof(frontCheck));
        Sensor(strider, "frontCheck2", At(0, -0.6f), new Vector2(0.8f, 0.3f), typeof(frontCheck));
        // Six barrels, 60 degrees apart, around the body.
        Barrels(strider, 0, 60, 120, 180, 240, 300);
        BulletPrefab(strider);

        Assert.True(Run(1.6f, () => fired.Count > 0));
        Assert.Equal(6, fired.Count);
        float top = 0, bottom = 0;
        // Tracks the highest and lowest y over up to 5 s. It ends only once both turns have
        // happened and the player has been hit.
        Assert.True(Run(5, () =>
        {
            top = Math.Max(top, strider.transform.position.y);
            bottom = Math.Min(bottom, strider.transform.position.y);
            return top > 0.6f && bottom < -0.6f && HP(player) < 100;
        }));
        // Both extremes must lie near the ±0.78 where a check reaches a face.
        Assert.InRange(top, 0.6f, 0.9f);
        Assert.InRange(bottom, -0.9f, -0.6f);
        AssertStopsWhilePaused(strider);
    }

    [Fact]
    public void HornetShootsAtThePlayerItSeesThenSlowsAndTurnsBackInFrontOfThem()
    {
        var player = Player(At(-10, 0));
        var hornet = Enemy("hornet", At(0, 0), Unit, 10, typeof(hornet1));
        // The long front check spans 1 to 4 units ahead. The close one spans 0.6 to 1 unit ahead,
        // which is the one that makes it turn.
        Sensor(hornet, "frontCheck", At(-2.5f, 0), new Vector2(3, 1), typeof(frontCheck));
        Sensor(hornet, "closeFrontCheck", At(-0.8f, 0), new Vector2(0.4f, 1), typeof(frontCheck));
        Sensor(hornet, "playerCheck", At(0, 0), new Vector2(24, 6), typeof(playerCheck));
        Point(hornet, "firePoint", At(-0.6f, 0));
        Point(hornet, "targetPoint", At(-2, 0));
        BulletPrefab(hornet);

        // There is no floor, so the hornet flies level at y = 0. The player's HP can only drop
        // from its bullets, since the body is still far away.
        Assert.True(Run(1, () => HP(player) < 100));
        Assert.True(Run(1, () => hornet.transform.localScale.x == -1));
        float turnedAt = hornet.transform.position.x;
        // The close check's far edge is at x - 1. It reaches the player's right edge at -9.5 when
        // the hornet is at -8.5.
        Assert.InRange(turnedAt, -8.8f, -8.4f);
        Run(0.5f);
        // Moving more than 0.5 in the next half second shows it really flies back, away from the
        // player.
        Assert.True(hornet.transform.position.x > turnedAt + 0.5f);
        AssertStopsWhilePaused(hornet);
    }

    [Fact]
    public void DroneSwaysAimsItsGunAtThePlayerAndItsBulletsHitThem()
    {
        var player = Player(At(-6, -2));
        var drone = Enemy("drone", At(0, 0), Unit, 10, typeof(drone1));
        Sensor(drone, "playerCheck", At(0, 0), new Vector2(20, 12), typeof(playerCheck));
        Sensor(drone, "triggerTop", At(0, 0.6f), new Vector2(0.8f, 0.3f), typeof(frontCheck));
        Sensor(drone, "triggerBottom", At(0, -0.6f), new Vector2(0.8f, 0.3f), typeof(frontCheck));
        Sensor(drone, "triggerLeft", At(-0.6f, 0), new Vector2(0.3f, 0.8f), typeof(frontCheck));
        Sensor(drone, "triggerRight", At(0.6f, 0), new Vector2(0.3f, 0.8f), typeof(frontCheck));
        // The gun is its own child, so its rotation is separate from the body. The muzzle points
        // straight down before it aims.
        var gun = Point(drone, "gun", At(0, 0));
        var firePoint = Point(gun, "firePoint", At(0, -0.6f));
        var targetPoint = Point(gun, "targetPoint", At(0, -2));
        BulletPrefab(drone);

        Assert.True(Run(5, () => HP(player) < 100));
        // A cosine above 0.99 means the barrel line is within about 8 degrees of the player.
        Assert.True(AimCosine(firePoint, targetPoint, player) > 0.99f);
        Assert.NotEqual(At(0, 0), drone.transform.position);
        // The gun is checked too, since it turns on its own while the drone sways.
        AssertStopsWhilePaused(drone, gun);
    }

    [Fact]
    public void HoveringDroneBobsHalfAUnitUpAndDown()
    {
        var drone = Enemy("drone", At(0, 3), Unit, 10, typeof(droneHover1));
        // Both extremes start at the spawn height, so the bounds can only widen from 3.
        float top = 3, bottom = 3;
        // until never holds, so all 270 frames run, and the false result is deliberately not
        // asserted.
        Run(4.5f, () =>
        {
            top = Math.Max(top, drone.transform.position.y);
            bottom = Math.Min(bottom, drone.transform.position.y);
            return false;
        });
        // Half a unit each way, with 0.02 of slack only on the outer side.
        Assert.InRange(top, 3.5f, 3.52f);
        Assert.InRange(bottom, 2.48f, 2.5f);
        AssertStopsWhilePaused(drone);
    }

    [Fact]
    public void InspectorFallsToTheFloorFacesAndChasesThePlayerAndFiresThreeBulletVolleys()
    {
        Floor(-6, 14);
        var player = Player(At(8, 0.5f));
        // It starts 2 units up. The fall check under it reports when it lands on the floor top.
        var inspector = Enemy("inspector", At(0, 2), Unit, 10, typeof(inspector1));
        Sensor(inspector, "fallCheck", At(0, -0.6f), new Vector2(0.6f, 0.2f), typeof(fallCheck));
        Sensor(inspector, "groundCheck", At(0.6f, -0.6f), new Vector2(0.2f, 0.2f), typeof(groundCheck));
        Sensor(inspector, "frontCheck", At(0.6f, 0.1f), new Vector2(0.3f, 0.6f), typeof(frontCheck));
        Sensor(inspector, "playerCheck", At(0, 0), new Vector2(20, 6), typeof(playerCheck));
        Point(inspector, "firePoint", At(0.6f, 0.2f));
        Point(inspector, "targetPoint", At(2, 0.2f));
        BulletPrefab(inspector);

        // Three bullets appear in the first frame any is seen, which makes one volley.
        Assert.True(Run(2.5f, () => fired.Count > 0));
        Assert.Equal(3, fired.Count);
        Assert.True(Run(2, () => HP(player) < 100));
        Run(2);
        // After two more seconds it stands on the floor short of the player, near x = 3, still
        // facing right toward them.
        Assert.InRange(inspector.transform.position.x, 2.9f, 3.2f);
        Assert.InRange(inspector.transform.position.y, -0.25f, 0.25f);
        Assert.Equal(1, inspector.transform.localScale.x);
        AssertStopsWhilePaused(inspector);
    }

    [Fact]
    public void HogFiresFiveBulletsAtOnceOneOfThemHitsThePlayer()
    {
        var player = Player(At(-6, 0));
        var hog = Enemy("hog", At(0, 0), Unit, 10, typeof(hog1shoot));
        // Five barrels from 0 to 180 degrees in 45-degree steps. The 180 barrel lines up with the
        // player at (-6, 0).
        Barrels(hog, 0, 45, 90, 135, 180);
        BulletPrefab(hog);

        Assert.True(Run(3.1f, () => fired.Count > 0));
        Assert.Equal(5, fired.Count);
        Assert.True(Run(1, () => HP(player) < 100));
        // Only one of the five reaches the player, so exactly 10 HP is lost.
        Assert.Equal(90, HP(player));
        AssertStopsWhilePaused(hog);
    }

    [Fact]
    public void TowerOneFiresOneBulletEveryTwoAndAHalfSecondsAtItsTarget()
    {
        // The player stands straight below, on the line from the firePoint to the targetPoint.
        var player = Player(At(0, -6));
        var tower = Enemy("tower", At(0, 0), Unit, 10, typeof(tower1shoot));
        Point(tower, "firePoint", At(0, -0.6f));
        Point(tower, "targetPoint", At(0, -2));
        BulletPrefab(tower);

        Assert.True(Run(2.6f, () => fired.Count > 0));
        // Time of the first shot. The later runs are measured from here.
        float first = Time.time;
        Assert.True(Run(1, () => HP(player) < 100));
        Assert.Equal(90, HP(player));
        // Runs until 2.3 s after the first shot. Run rounds the remaining time to whole frames.
        Run(2.3f - (Time.time - first));
        Assert.Single(fired);
        Run(0.4f);
        // The second shot must appear between 2.3 and 2.7 s after the first. fired keeps destroyed
        // bullets, so the count is cumulative.
        Assert.Equal(2, fired.Count);
        AssertStopsWhilePaused(tower);
    }

    [Fact]
    public void TowerLaserChargesThenFiresABeamToTheWallThatBurnsThePlayerAndStartsNoneWhilePaused()
    {
        var player = Player(At(5, 0));
        // The wall's left face is at x = 10, and the player at 5 stands between it and the tower.
        Ground(At(10.5f, 0), new Vector2(1, 4));
        var tower = Enemy("tower", At(0, 0), Unit, 10, typeof(tower1laser));
        tower.GetComponent<tower1laser>().setLaserTimeout = 0.5f;
        tower.GetComponent<tower1laser>().setLaserDuration = 1f;
        var emitter = Child(tower, "laser", At(0.6f, 0), typeof(laser));
        // Link walks from the tower's root, so both tower1laser and the laser script get the
        // emitter under fields named "laser".
        Link(tower, "laser", emitter);
        var charge = Point(emitter, "laserCharge", At(0, 0));
        charge.AddComponent<SpriteRenderer>();
        var beam = Point(emitter, "laserBeam", At(0, 0));
        var box = beam.AddComponent<BoxCollider2D>();
        (box.size, box.offset, box.isTrigger) = (new Vector2(0.05f, 0.2f), new Vector2(0.025f, 0), true);
        beam.AddComponent<laserDamage>();
        var contact = Point(emitter, "laserContact", At(0, 0));
        // All parts start hidden, so activeSelf shows exactly when the scripts switch each one on.
        foreach (var part in new[] { charge, beam, contact }) part.SetActive(false);
        var chargeSound = Array.Find(Sound().sounds, s => s.name == "laser-charge");

        gm.isPaused = true;
        // Two paused seconds are four times the 0.5 s timeout, yet no charge may start.
        Run(2);
        Assert.False(charge.activeSelf);
        gm.isPaused = false;
        Assert.True(Run(1, () => charge.activeSelf));
        Assert.True(chargeSound.source.isPlaying);
        Assert.False(beam.activeSelf);
        // Within 1.1 s the charge gives way to the beam.
        Assert.True(Run(1.1f, () => beam.activeSelf));
        Assert.False(charge.activeSelf);
        // The beam has only just appeared, so no damage is taken yet.
        Assert.Equal(100, HP(player));
        // From the emitter at 0.6 to the wall face at 10 is 9.4 units. The 0.05-wide box must be
        // scaled by 188 to span it.
        Assert.Equal(9.4f * 20, beam.transform.localScale.x, 2);
        Assert.Equal(9.48f, contact.transform.localPosition.x, 2);
        Run(0.9f);
        // After 0.9 s in the beam, the player's HP must be between 90.5 and 92.5.
        Assert.InRange(HP(player), 90.5f, 92.5f);
    }

    [Fact]
    public void TowerTwoTurnsItsGunToThePlayerAndTheAimedBulletHitsThem()
    {
        var player = Player(At(5, -4));
        var tower = Enemy("tower", At(0, 0), Unit, 10, typeof(tower2shoot));
        Sensor(tower, "playerCheck", At(0, 0), new Vector2(20, 20), typeof(playerCheck));
        var gun = Point(tower, "gun", At(0, 0));
        var firePoint = Point(gun, "firePoint", At(0.6f, 0));
        var targetPoint = Point(gun, "targetPoint", At(2, 0));
        BulletPrefab(tower);

        // By the first hit, exactly two bullets have been seen, and only one hit landed.
        Assert.True(Run(4, () => HP(player) < 100));
        Assert.Equal(90, HP(player));
        Assert.Equal(2, fired.Count);
        Assert.True(AimCosine(firePoint, targetPoint, player) > 0.99f);
        // Hit on every frame after a shot, it soon fires back, before its next regular shot.
        Assert.True(Run(3, () => fired.Count == 3));
        // 0.01 damage per frame costs at most 1.2 of its 10 health over 120 frames. So it keeps
        // being hit without dying.
        Assert.True(Run(2, () =>
        {
            tower.GetComponent<enemyHP>().damageEnemy(0.01f);
            return fired.Count == 4;
        }));
        AssertStopsWhilePaused(gun);
    }

    [Fact]
    public void TowerTwoOnAutoSweepsItsGunDownAndBackFiringEveryHalfSecondOnlyOnTheWayDown()
    {
        // No Player call here creates the AudioManager, so it is made directly.
        Sound();
        var tower = Enemy("tower", At(0, 0), Unit, 10, typeof(tower2shoot));
        tower.GetComponent<tower2shoot>().bShootAuto = true;
        var gun = Point(tower, "gun", At(0, 0));
        Point(gun, "firePoint", At(0.6f, 0));
        Point(gun, "targetPoint", At(2, 0));
        BulletPrefab(tower);

        Run(2);
        // After 2 s the gun points straight down. It fired four times, every half second on the
        // way.
        Assert.InRange(gun.transform.eulerAngles.z, 270, 272);
        Assert.Equal(4, fired.Count);
        Run(2);
        Assert.InRange(gun.transform.eulerAngles.z, 355, 360);
        // Sweeping back up to near 0 degrees adds no shot.
        Assert.Equal(4, fired.Count);
        Run(0.6f);
        // The next downward sweep fires again within 0.6 s.
        Assert.Equal(5, fired.Count);
        AssertStopsWhilePaused(gun);
    }

    [Fact]
    public void TowerThreeAimsAndFiresABurstOfFiveShotsOneSecondApart()
    {
        var player = Player(At(5, -4));
        var tower = Enemy("tower", At(0, 0), Unit, 10, typeof(tower3shoot));
        Sensor(tower, "playerCheck", At(0, 0), new Vector2(20, 20), typeof(playerCheck));
        var gun = Point(tower, "gun", At(0, 0));
        var firePoint = Point(gun, "firePoint", At(0.6f, 0));
        var targetPoint = Point(gun, "targetPoint", At(2, 0));
        BulletPrefab(tower);

        Assert.True(Run(3, () => fired.Count > 0));
        float first = Time.time;
        Assert.True(AimCosine(firePoint, targetPoint, player) > 0.99f);
        Assert.True(Run(5, () => fired.Count == 5));
        // Five shots over about 4 s means four gaps of about one second each.
        Assert.InRange(Time.time - first, 3.9f, 4.1f);
        Run(3);
        Assert.Equal(5, fired.Count);
        // No sixth shot in 3 more seconds. All five bullets hit at 10 HP each, leaving 50.
        Assert.Equal(50, HP(player));
        AssertStopsWhilePaused(gun);
    }

    [Fact]
    public void EnemiesIdleWhileThePlayerIsOverAHundredUnitsAwayAndWakeWhenTheyComeNear()
    {
        // With hp: false, Player skips creating the AudioManager, so it is made here.
        Sound();
        Floor(-3, 3);
        var player = Player(At(150, 0.5f), hp: false);
        var transporter = Enemy("transporter", At(0, 0), Unit, 10, typeof(transporter));
        Sensor(transporter, "bodyCollider", At(0, 0), new Vector2(1.4f, 0.8f), typeof(colliderCheck));
        Sensor(transporter, "groundCollider", At(0.6f, -0.6f), new Vector2(0.2f, 0.2f), typeof(colliderCheck));
        var tower = Enemy("tower", At(0, 5), Unit, 10, typeof(tower1shoot));
        Point(tower, "firePoint", At(0, 0.6f));
        Point(tower, "targetPoint", At(0, 2));
        BulletPrefab(tower);

        // At 150 units both stay idle: the transporter has not moved and no bullet was seen.
        Run(3);
        Assert.Equal(0, transporter.transform.position.x);
        Assert.Empty(fired);
        // The tower at (0, 5) is now about 90.1 away and the transporter 90, both under 100.
        // playercontroller copies the new position into gm.playerPos.
        player.transform.position = At(90, 0.5f);
        Run(3);
        Assert.NotEqual(0, transporter.transform.position.x);
        Assert.NotEmpty(fired);
    }

    [Fact]
    public void SensorsKeepTheirFlagWhileAnotherColliderStillTouchesAndGroundCheckTurnsWhenTheFloorEnds()
    {
        // The probe's Rigidbody2D is the body that makes its trigger children register the static
        // blocks.
        var probe = Make("probe", At(0, 0), typeof(Rigidbody2D));
        var size = new Vector2(0.2f, 0.2f);
        var c = Sensor(probe, "colliderCheck", At(0, 0), size, typeof(colliderCheck)).GetComponent<colliderCheck>();
        var f = Sensor(probe, "frontCheck", At(0, 0), size, typeof(frontCheck)).GetComponent<frontCheck>();
        var g = Sensor(probe, "groundCheck", At(0, 0), size, typeof(groundCheck)).GetComponent<groundCheck>();
        var fall = Sensor(probe, "fallCheck", At(0, 0), size, typeof(fallCheck)).GetComponent<fallCheck>();
        var p = Sensor(probe, "playerCheck", At(0, 0), size, typeof(playerCheck)).GetComponent<playerCheck>();
        foreach (float x in new[] { -0.5f, 0.5f })
        {
            // Two overlapping 1.1-wide blocks meet around x = 0, each with an enemy and a player
            // at its centre.
            Ground(At(x, 0), new Vector2(1.1f, 1));
            Make("enemy", At(x, 0), typeof(BoxCollider2D)).tag = "Enemy";
            Player(At(x, 0), hp: false);
        }
        string Flags() => $"{c.bGround} {c.bEnemy} {c.bPlayer} {f.bTurn} {f.bPlayer} {g.bTurn} {fall.bGround} {fall.bPlayer} {p.bPlayerDetected}";
        // While touching, every flag is True except groundCheck's bTurn, which is True only off
        // the floor.
        const string touching = "True True True True True False True True True";

        Frames(1);
        Assert.Equal(touching, Flags());
        probe.transform.position = At(0.5f, 0);
        Frames(1);
        // At x = 0.5 the sensors (0.4 to 0.6) have left the left copies but still touch the right
        // ones. Every flag must hold through that exit.
        Assert.Equal(touching, Flags());
        probe.transform.position = At(3, 0);
        Frames(1);
        // At x = 3 nothing overlaps: every flag clears and groundCheck asks for a turn.
        Assert.Equal("False False False False False True False False False", Flags());
    }
}
