using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Enemies, bosses and level objects as the level scene holds them. Facing: an enemy at scale x 1
/// looks the way its script moves first; sensors are children, so turning (scale x -1) mirrors them.
/// - Player(position[, hp]): tag and layer "Player", solid 1x2 box, Rigidbody2D (pushes become its
///   velocity), playercontroller (writes gm.playerPos each frame; set at once here too; turns its
///   fireArm toward the mouse of the main camera); with hp
///   also playerHP (HP bar, blood overlay), the catalogues (stats) and the AudioManager.
/// - Enemy(name, position, size, health, scripts...): tag and layer "Enemy", Rigidbody2D, solid box
///   of that size, enemyHP with that health, then the scripts; fields named "enemy" point at it.
/// - Sensor(owner, name, localPosition, size, type): child with a trigger box and the sensor script
///   (frontCheck, groundCheck, fallCheck, playerCheck, colliderCheck), linked as by Link.
/// - Point(owner, name, localPosition[, field]): empty child (gun, firePoint, targetPoint), linked
///   under field (default its name).
/// - Link(owner, field, value): on every script in owner's whole tree (from its root), sets the
///   GameObject field of that name, or fills the next empty slot of a GameObject[] field.
/// - Barrels(owner, degrees...): per angle (0 = right, counterclockwise) a point 0.6 out in the
///   owner's "firePoints" array and one 2 out in its "targetPoints".
/// - AimCosine(firePoint, targetPoint, at): cosine between the barrel's line and the line to at.
/// - BulletPrefab([shooter]): bullet asset tagged "Bullet" (Rigidbody2D, 0.2 trigger box, bullet,
///   shootBullet), linked to the shooter's "bullet" field.
/// - Sound(): the AudioManager, made once a test.
/// - Run(seconds[, until]): 60 fps frames until until() holds after one (returns whether it did);
///   every bullet seen alive is kept in fired.
/// - HP(player): the player's current HP.
/// - AssertStopsWhilePaused(objects...): sets gm.isPaused, runs 4 s and asserts the objects kept
///   position, rotation and scale, and that no bullet was fired.
/// </summary>
public abstract class EnemyRig : Rig
{
    /// <summary>Every bullet seen alive during Run.</summary>
    protected readonly HashSet<GameObject> fired = new HashSet<GameObject>();
    AudioManager audio;
    bool catalogues;

    protected AudioManager Sound() => audio ??= Audio();

    protected GameObject Player(Vector3 position, bool hp = true)
    {
        var go = Make("Player", position, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(playercontroller));
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        go.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
        gm.playerPos = position;
        Link(go, "fireArm", Child(go, "fireArm", Vector3.zero));
        Make("camera", new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
        if (!hp) return go;
        Sound();
        if (!catalogues) Catalogues();
        catalogues = true;
        var bar = Prefab("hpbar", typeof(RectTransform));
        Child(bar, "gray", Vector3.zero, typeof(RectTransform), typeof(Image));
        Child(bar, "amount", Vector3.zero, typeof(RectTransform), typeof(Image));
        var health = go.AddComponent<playerHP>();
        health.myGameManager = gm;
        health.hpbar = bar;
        health.hpcontainer = Make("hpcontainer", typeof(RectTransform));
        health.blood = Make("blood", typeof(CanvasGroup));
        return go;
    }

    protected static float HP(GameObject player) => player.GetComponent<playerHP>().getHP();

    protected GameObject Enemy(string name, Vector3 position, Vector2 size, float health, params Type[] scripts)
    {
        var go = Make(name, position, new[] { typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(enemyHP) }.Concat(scripts).ToArray());
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        go.GetComponent<BoxCollider2D>().size = size;
        go.GetComponent<enemyHP>().health = health;
        Link(go, "enemy", go);
        return go;
    }

    protected GameObject Sensor(GameObject owner, string name, Vector3 localPosition, Vector2 size, Type type)
    {
        var go = Child(owner, name, localPosition, typeof(BoxCollider2D), type);
        var box = go.GetComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
        Link(owner, name, go);
        return go;
    }

    protected GameObject Point(GameObject owner, string name, Vector3 localPosition, string field = null)
    {
        var go = Child(owner, name, localPosition);
        Link(owner, field ?? name, go);
        return go;
    }

    protected static void Link(GameObject owner, string field, GameObject value)
    {
        foreach (var script in owner.transform.root.gameObject.GetComponentsInChildren<MonoBehaviour>(true))
        {
            var f = script.GetType().GetField(field);
            if (f?.FieldType == typeof(GameObject)) f.SetValue(script, value);
            if (f?.FieldType == typeof(GameObject[]))
            {
                var slots = (GameObject[])f.GetValue(script);
                int free = Array.FindIndex(slots, s => s == null);
                if (free >= 0) slots[free] = value;
            }
        }
    }

    protected void Barrels(GameObject owner, params float[] degrees)
    {
        foreach (float d in degrees)
        {
            var direction = new Vector3(Mathf.Cos(d * Mathf.Deg2Rad), Mathf.Sin(d * Mathf.Deg2Rad));
            Point(owner, "firePoint", direction * 0.6f, "firePoints");
            Point(owner, "targetPoint", direction * 2f, "targetPoints");
        }
    }

    protected static float AimCosine(GameObject firePoint, GameObject targetPoint, GameObject at)
    {
        Vector3 from = firePoint.transform.position;
        Vector3 aim = (targetPoint.transform.position - from).normalized, to = (at.transform.position - from).normalized;
        return aim.x * to.x + aim.y * to.y;
    }

    protected GameObject BulletPrefab(GameObject shooter = null)
    {
        var go = Prefab("bullet", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(bullet), typeof(shootBullet));
        go.tag = "Bullet";
        var box = go.GetComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 0.2f);
        box.isTrigger = true;
        if (shooter) Link(shooter, "bullet", go);
        return go;
    }

    protected bool Run(float seconds, Func<bool> until = null)
    {
        for (int i = 0; i < Math.Round(seconds * 60f); i++)
        {
            Host.Frame(1f / 60f);
            fired.UnionWith(GameObject.FindGameObjectsWithTag("Bullet"));
            if (until != null && until()) return true;
        }
        return until == null;
    }

    protected void AssertStopsWhilePaused(params GameObject[] objects)
    {
        gm.isPaused = true;
        string Poses() => string.Join("; ", objects.Select(o => $"{o.transform.position.x:F4},{o.transform.position.y:F4} {o.transform.eulerAngles.z:F1} {o.transform.localScale.x}"));
        string before = Poses();
        int shots = fired.Count;
        Run(4f);
        Assert.Equal(before, Poses());
        Assert.Equal(shots, fired.Count);
    }
}
