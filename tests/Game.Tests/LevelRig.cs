using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// A level as the LevelGenerated scene holds it: audio, catalogues (their singletons awake after
/// the constructor's frame) with each weapon's prefab and projectile prefab, the main camera at
/// (0, 0, -10), and on demand the player with its scripts, weapon arm, ammo texts, HP bar, blood
/// overlay and gamepad crosshair. Projectile roots are tagged "Projectile" so tests can find them.
/// </summary>
public abstract class LevelRig : Rig
{
    protected readonly AudioManager audio;
    protected readonly Camera cam;
    protected readonly GameObject bulletPrefab, explosionPrefab;
    protected GameObject player, sprite, fireArm, container, crosshair, reloading, blood, hpContainer;
    protected TextMeshProUGUI curAmmo, maxAmmo;

    protected LevelRig()
    {
        audio = Audio();
        Catalogues();
        var camera = Make("camera", new Vector3(0, 0, -10), typeof(Camera));
        camera.tag = "MainCamera";
        cam = camera.GetComponent<Camera>();
        Frames(1);
        explosionPrefab = Prefab("explosion", typeof(SpriteRenderer), typeof(destroyGameObject));
        explosionPrefab.tag = "Explosion";
        explosionPrefab.GetComponent<destroyGameObject>().time = 0.5f;
        bulletPrefab = Shot("bullet", typeof(bullet));
        foreach (var w in weaponManager.instance.weapons)
        {
            w.weapon = Prefab(w.name);
            Child(w.weapon, "firePoint", new Vector3(1, 0, 0));
            if (w.type == "clg") Child(w.weapon, "glow", Vector3.zero, typeof(SpriteRenderer));
            w.bullet = w.type switch
            {
                "ft" => Shot("fire", typeof(fire)),
                "rl" => Blast("rocket", typeof(rocket)),
                "gl" => Blast("grenade", typeof(grenadeProjectile)),
                "rg" => Ray(),
                "lg" or "ohlg" or "clg" => Shot("laser", typeof(bullet)),
                _ => null,
            };
        }
    }

    /// <summary>A flying projectile: body, small trigger, sprite, shootBullet and its damage script.</summary>
    protected GameObject Shot(string name, Type damage)
    {
        var go = Prefab(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(shootBullet), damage);
        go.tag = "Projectile";
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        return go;
    }

    /// <summary>A rocket or grenade: the image child (sensor, rocketHP, tag Rocket) and a blast radius of 2.</summary>
    GameObject Blast(string name, Type script)
    {
        var go = Prefab(name, typeof(Rigidbody2D), script);
        go.tag = "Projectile";
        var img = Child(go, "img", Vector3.zero, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(colliderCheck), typeof(rocketHP));
        img.tag = "Rocket";
        img.GetComponent<BoxCollider2D>().isTrigger = true;
        img.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        var radius = Child(go, "dmgRadius", Vector3.zero, typeof(CircleCollider2D), typeof(explosionRadius));
        radius.GetComponent<CircleCollider2D>().isTrigger = true;
        radius.GetComponent<CircleCollider2D>().radius = 2;
        dynamic projectile = go.GetComponents<MonoBehaviour>().Single();
        projectile.imgObject = img;
        projectile.dmgRadius = radius;
        projectile.explosion = explosionPrefab;
        if (script == typeof(grenadeProjectile)) projectile.gravity = 10f;
        return go;
    }

    /// <summary>The ray gun's beam: the ray (laserDamage of the player, trigger) and its end cap.</summary>
    GameObject Ray()
    {
        var go = Prefab("rayFire");
        var ray = Child(go, "ray", Vector3.zero, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(laserDamage));
        ray.GetComponent<BoxCollider2D>().isTrigger = true;
        ray.GetComponent<BoxCollider2D>().size = new Vector2(0.05f, 0.1f);
        ray.GetComponent<BoxCollider2D>().offset = new Vector2(0.025f, 0);
        ray.GetComponent<laserDamage>().shooterTag = "Player";
        Child(go, "rayEnd", Vector3.zero, typeof(SpriteRenderer));
        return go;
    }

    /// <summary>The player tagged "Player" with shoot, playerHP, playercontroller and playerdirection, wired; the crosshair turns with the arm.</summary>
    protected GameObject Player(Vector3 position)
    {
        player = Make("player", position, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(playerHP), typeof(playercontroller), typeof(playerdirection), typeof(shoot));
        player.tag = "Player";
        player.GetComponent<Rigidbody2D>().drag = 5;
        sprite = Child(player, "sprite", Vector3.zero, typeof(SpriteRenderer));
        fireArm = Child(player, "fireArm", Vector3.zero);
        Child(fireArm, "arm", Vector3.zero, typeof(SpriteRenderer));
        Child(fireArm, "weapon", Vector3.zero);
        var aim = Child(fireArm, "aim", Vector3.zero, typeof(gamepadCrossHair));
        container = Child(aim, "container", new Vector3(3, 0, 0));
        crosshair = Child(container, "crosshair", Vector3.zero, typeof(SpriteRenderer));
        reloading = Child(container, "reloading", Vector3.zero, typeof(SpriteRenderer));
        curAmmo = Text("currentAmmo");
        maxAmmo = Text("maxAmmo");
        hpContainer = Make("hpContainer", typeof(RectTransform));
        var hpbar = Prefab("hpbar", typeof(RectTransform));
        Child(hpbar, "hpgray", Vector3.zero, typeof(RectTransform), typeof(Image));
        Child(hpbar, "hpamount", Vector3.zero, typeof(RectTransform), typeof(Image));
        blood = Make("blood", typeof(CanvasGroup));
        blood.GetComponent<CanvasGroup>().alpha = 0;
        var flash = Prefab("muzzleFlash", typeof(SpriteRenderer), typeof(destroyGameObject));
        flash.GetComponent<destroyGameObject>().time = 0.05f;

        var gun = player.GetComponent<shoot>();
        gun.fireArm = fireArm;
        gun.bullet = bulletPrefab;
        gun.muzzleFlash = flash;
        gun.currentAmmoUI = curAmmo.gameObject;
        gun.maxAmmoUI = maxAmmo.gameObject;
        var hp = player.GetComponent<playerHP>();
        hp.hpcontainer = hpContainer;
        hp.hpbar = hpbar;
        hp.blood = blood;
        player.GetComponent<playerdirection>().sprite = sprite;
        player.GetComponent<playercontroller>().fireArm = fireArm;
        var cross = aim.GetComponent<gamepadCrossHair>();
        cross.container = container;
        cross.crosshair = crosshair;
        cross.reloading = reloading;
        return player;
    }

    /// <summary>A bullet from the bullet prefab flying from one point toward another.</summary>
    protected shootBullet Loose(string shooterTag, Vector3 from, Vector3 to, float accuracy = 0, float gravity = 0)
    {
        var flight = Object.Instantiate(bulletPrefab, from, Quaternion.identity).GetComponent<shootBullet>();
        flight.spawnPoint = from;
        flight.targetPoint = to;
        flight.accuracy = accuracy;
        flight.gravity = gravity;
        flight.GetComponent<bullet>().shooterTag = shooterTag;
        return flight;
    }

    /// <summary>An enemy tagged "Enemy" with a 1 x 1 collider and enemyHP.</summary>
    protected enemyHP Enemy(Vector3 position, float health = 100)
    {
        var go = Make("enemy", position, typeof(BoxCollider2D), typeof(enemyHP));
        go.tag = "Enemy";
        go.GetComponent<enemyHP>().health = health;
        go.GetComponent<enemyHP>().explosion = explosionPrefab;
        return go.GetComponent<enemyHP>();
    }

    /// <summary>Selects the catalogue's weapon of that type (before the player starts).</summary>
    protected Weapons Select(string type)
    {
        var weapons = weaponManager.instance.weapons;
        gm.selectedWeapon = Array.FindIndex(weapons, w => w.type == type);
        return weapons[gm.selectedWeapon];
    }

    protected static void Fire(bool held)
    {
        Host.SetButton("Fire1", held);
        Host.SetAxis("Fire1", held ? 1 : 0);
    }

    /// <summary>Presses a button for a frame and releases it for a frame.</summary>
    protected static void Press(string button)
    {
        Host.SetButton(button, true);
        Frames(1);
        Host.SetButton(button, false);
        Frames(1);
    }

    /// <summary>Points the mouse at a world position.</summary>
    protected void Aim(Vector3 world) => Host.SetMouse(cam.WorldToScreenPoint(world));

    protected bool Playing(string sound) => audio.sounds.First(s => s.name == sound).source.isPlaying;

    /// <summary>The live projectiles carrying a script of that type.</summary>
    protected static T[] Spawned<T>() => GameObject.FindGameObjectsWithTag("Projectile").Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    protected static int Explosions => GameObject.FindGameObjectsWithTag("Explosion").Length;
}
