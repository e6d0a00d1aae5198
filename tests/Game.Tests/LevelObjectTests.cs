/*
 * Builds small scenes from the rig's helpers, runs them for set times or frames, and checks what
 * the level's objects do: the grenade's arc and blast, the falling capsule that hurts, pushes and
 * frees an enemy, the ambush area that drops a capsule, the crate that falls only near the player,
 * the conveyor tied to two factories, the scrolling background and the volume of external noise.
 * Each test places its objects, links the fields their scripts read, then asserts on positions,
 * health, tags, animator values and which sounds play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 35 to 41: the grenade, the drop capsules, the crate and the level's props.</summary>
public class LevelObjectTests : EnemyRig
{
    /// <summary>
    /// Looks up the named entry in the audio manager's sound list; First throws when no sound has
    /// that name, so a misspelt name fails the test instead of reading as not playing.
    /// </summary>
    internal static bool Playing(string sound) => AudioManager.instance.sounds.First(s => s.name == sound).source.isPlaying;

    internal static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void GranadeFliesInAnArcAndBlowsUpTheEnemiesAroundWhereItHitsTheGround()
    {
        Player(new Vector3(0, 5));
        Ground(new Vector3(10, -1), new Vector2(40, 2));
        // Both enemies start at 150 health, one 13 and one 25 units to the right; the grenade's
        // blast sensor is only 6 x 6, so only the near one is expected to be hit.
        var near = Enemy("near", new Vector3(13, 1), new Vector2(1, 2), 150);
        var far = Enemy("far", new Vector3(25, 1), new Vector2(1, 2), 150);
        var granade = Make("granade", new Vector3(0, 2), typeof(Rigidbody2D), typeof(granade));
        Sensor(granade, "imgObject", Vector3.zero, new Vector2(0.4f, 0.4f), typeof(frontCheck));
        Sensor(granade, "dmgRadius", Vector3.zero, new Vector2(6, 6), typeof(explosionRadius));
        // Tracks the highest y the grenade reaches while it exists; it starts at 2, so a peak of
        // 4.5 to 5.5 means an upward arc of about three units.
        float top = 2;
        Assert.True(Run(3, () =>
        {
            // The guard is needed because the exploded grenade compares equal to null and reading
            // its transform would throw.
            if (granade) top = System.Math.Max(top, granade.transform.position.y);
            return !granade;
        }));
        Assert.InRange(top, 4.5f, 5.5f);
        Assert.Equal(50f, near.GetComponent<enemyHP>().curHealth);
        Assert.Equal(150f, far.GetComponent<enemyHP>().curHealth);
        Assert.True(Playing("explosion1"));
    }

    [Fact]
    public void CapsuleFallsHurtsAndPushesThePlayerBesideItThenOpensAndReleasesItsEnemy()
    {
        Ground(new Vector3(0, -1), new Vector2(40, 2));
        var player = Player(new Vector3(-1.5f, 1));
        // A step right of it, which it brushes while its left check already sees the player.
        Ground(new Vector3(1.5f, 1.25f), new Vector2(1, 2.5f));
        var capsule = Enemy("capsule", new Vector3(0, 10), new Vector2(2, 2), 100, typeof(Animator), typeof(capsule1));
        capsule.GetComponent<enemyHP>().bIndestructable = true;
        capsule.GetComponent<capsule1>().animator = capsule.GetComponent<Animator>();
        // Four sensors share the fallCheck script: below, left and right of the body, and one 0.5
        // above its centre, which is where the released enemy is expected.
        Sensor(capsule, "fallCheck", new Vector3(0, -1.5f), new Vector2(1.6f, 1.2f), typeof(fallCheck));
        Sensor(capsule, "leftCheck", new Vector3(-1.2f, -0.5f), new Vector2(0.6f, 3.2f), typeof(fallCheck));
        Sensor(capsule, "rightCheck", new Vector3(1.2f, -0.5f), new Vector2(0.6f, 3.2f), typeof(fallCheck));
        Sensor(capsule, "spawnCheck", new Vector3(0, 0.5f), new Vector2(1, 1), typeof(fallCheck));
        Point(capsule, "health", new Vector3(0, 1.5f));
        var crawler = Prefab("crawler");
        crawler.tag = "Enemy";
        Link(capsule, "spawnEnemy", crawler);

        Frames(1);
        // The first hit must come within a second: 10 of the player's 100 HP, and a push to the
        // left at 20 units a second.
        Assert.True(Run(1, () => HP(player) < 100));
        Assert.Equal(90f, HP(player));
        Assert.Equal(new Vector2(-20, 0), player.GetComponent<Rigidbody2D>().velocity);
        Run(0.2f);
        // The landing height is kept because the released enemy is expected at it plus the spawn
        // sensor's 0.5, e.g. 1.8 + 0.5 = 2.3.
        float landed = capsule.transform.position.y;
        Assert.InRange(landed, 1.5f, 2.1f);
        Assert.True(Playing("landing1"));

        Run(1);
        Assert.True(capsule.GetComponent<Animator>().GetBool("open"));
        Assert.Equal("Untagged", capsule.tag);
        Assert.False(capsule.GetComponent<Collider2D>().enabled);
        Assert.True(capsule.GetComponent<capsule1>().health == null);
        var released = Assert.Single(Tagged("Enemy"));
        Assert.Equal(new Vector3(0, landed + 0.5f), released.transform.position);
        Run(1);
        Assert.True(capsule == null);
        Assert.True(released);
    }

    [Fact]
    public void AmbushAreaDropsOneCapsuleFromAboveFiveSecondsAfterALuckyEntry()
    {
        var player = Player(new Vector3(10, 0), hp: false);
        var area = Make("ambush", new Vector3(0, 0), typeof(BoxCollider2D), typeof(ambushcapsule1));
        area.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
        area.GetComponent<BoxCollider2D>().isTrigger = true;
        var capsule = Prefab("capsule");
        capsule.tag = "Enemy";
        Link(area, "capsule", capsule);

        // Each entry rolls 50%; twenty entries leave a chance of one in a million of no drop.
        for (int i = 0; i < 20; i++)
        {
            // Moving into the 4 x 4 trigger at the origin and back out, two frames each way, gives
            // the area one entry per loop.
            player.transform.position = Vector3.zero;
            Frames(2);
            player.transform.position = new Vector3(10, 0);
            Frames(2);
        }
        Assert.Empty(Tagged("Enemy"));
        Run(5);
        // The capsule appears 25 units straight above the area, and the area itself is gone
        // afterwards.
        Assert.Equal(new Vector3(0, 25), Assert.Single(Tagged("Enemy")).transform.position);
        Assert.True(area == null);
    }

    [Fact]
    public void CrateFallsAtTenUnitsASecondOntoTheGroundOnlyNearThePlayer()
    {
        var player = Player(new Vector3(500, 1), hp: false);
        Ground(new Vector3(0, -1), new Vector2(20, 2));
        var crate = Enemy("crate", new Vector3(0, 5), new Vector2(1, 1), 50, typeof(crate1));
        Sensor(crate, "triggerBottom", new Vector3(0, -0.6f), new Vector2(0.8f, 0.3f), typeof(colliderCheck));
        Run(0.5f);
        Assert.Equal(5f, crate.transform.position.y);

        // Once the player is near, the crate falls 10 units a second: 0.2 s x 10 = 2, so from 5 to
        // about 3.
        player.transform.position = new Vector3(5, 1);
        Run(0.2f);
        Assert.InRange(crate.transform.position.y, 2.8f, 3.2f);
        // The helper leaves the game paused, so it is unpaused here before the rest of the fall.
        AssertStopsWhilePaused(crate);
        gm.isPaused = false;
        Run(1);
        // The ground's top is at 0 and the bottom sensor sits 0.6 below the crate's centre, so the
        // crate rests at 0.6 and another half second leaves it there.
        Assert.Equal(0.6f, crate.transform.position.y, 3);
        Run(0.5f);
        Assert.Equal(0.6f, crate.transform.position.y, 3);
    }

    [Fact]
    public void ConveyorStopsOnceAFactoryBesideItIsDestroyed()
    {
        var left = Enemy("factoryLeft", new Vector3(-5, 0), new Vector2(2, 2), 10);
        var right = Enemy("factoryRight", new Vector3(5, 0), new Vector2(2, 2), 10);
        var conveyor = Make("conveyor", typeof(Animator), typeof(factoryConveyor));
        Link(conveyor, "factoryLeft", left);
        Link(conveyor, "factoryRight", right);
        Run(0.5f);
        Assert.Equal(1f, conveyor.GetComponent<Animator>().speed);
        left.GetComponent<enemyHP>().damageEnemy(10);
        Run(0.1f);
        Assert.Equal(0f, conveyor.GetComponent<Animator>().speed);
    }

    [Fact]
    public void BackgroundScrollsWithThePlayersDistancePlusItsDriftAndHoldsWhilePaused()
    {
        var player = Player(new Vector3(20, 0), hp: false);
        var background = Make("background", typeof(RectTransform), typeof(RawImage), typeof(scrollBGIMG));
        // With x at 0.01 and floating on, 0.21 is expected after one second: 0.2 from the player's
        // x of 20 times 0.01, plus 0.01 of drift.
        JsonUtility.FromJsonOverwrite("{\"x\": 0.01, \"floating\": true}", background.GetComponent<scrollBGIMG>());
        Link(background, "player", player);
        var image = background.GetComponent<RawImage>();
        Run(1);
        Assert.Equal(0.21f, image.uvRect.position.x, 2);
        Assert.Equal(1f, image.uvRect.size.x);
        gm.isPaused = true;
        float x = image.uvRect.position.x;
        Run(1);
        Assert.Equal(x, image.uvRect.position.x);
    }

    [Fact]
    public void ExternalNoiseFollowsTheSoundVolumeSetting()
    {
        var noise = Make("noise", typeof(AudioSource), typeof(setVolumeOnExternNoise)).GetComponent<AudioSource>();
        gm.soundVolume = 0.3f;
        Run(0.1f);
        Assert.Equal(0.3f, noise.volume);
        gm.soundVolume = 0.8f;
        Run(0.02f);
        Assert.Equal(0.8f, noise.volume);
    }
}
