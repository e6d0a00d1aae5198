using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh scene and clock, a temporary save folder, and the gameManager
/// asset from its data file; random numbers seeded, so every run is the same. Builds objects the
/// way a scene holds them; fails the test when a script threw during a frame.
/// </summary>
public abstract class Rig : IDisposable
{
    protected readonly gameManager gm;
    readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    protected Rig()
    {
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saves);
        gm = Data(ScriptableObject.CreateInstance<gameManager>());
    }

    public virtual void Dispose()
    {
        var errors = Host.errors.ToList();
        Host.Reset();
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
        Assert.Empty(errors);
    }

    /// <summary>
    /// A new run of the program: fails if a script threw, empties the scene and sets gm back to
    /// its asset's values; the saves stay.
    /// </summary>
    protected void NewRun()
    {
        Assert.Empty(Host.errors);
        Host.Reset();
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(ScriptableObject.CreateInstance<gameManager>()), gm);
        Data(gm);
    }

    /// <summary>Overwrites the target's fields from src/data/NAME.json (NAME defaults to its type).</summary>
    protected static T Data<T>(T target, string name = null)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "data", (name ?? typeof(T).Name) + ".json");
        JsonUtility.FromJsonOverwrite(File.ReadAllText(path), target);
        return target;
    }

    protected static void Frames(int count, float seconds = 1f / 60f)
    {
        for (int i = 0; i < count; i++) Host.Frame(seconds);
    }

    /// <summary>A new object at a position, with components, every gameManager field pointed at the asset.</summary>
    protected GameObject Make(string name, Vector3 position, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = position;
        Wire(go);
        return go;
    }

    protected GameObject Make(string name, params Type[] components) => Make(name, Vector3.zero, components);

    /// <summary>Sets every script's gameManager field in the tree, as the Inspector holds it.</summary>
    protected void Wire(GameObject go)
    {
        foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true))
            foreach (var f in b.GetType().GetFields().Where(f => f.FieldType == typeof(gameManager)))
                f.SetValue(b, gm);
    }

    protected GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        var go = Make(name, components);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    protected GameObject Prefab(string name, params Type[] components) => Host.Prefab(Make(name, components));

    protected TextMeshProUGUI Text(string name = "text") => Make(name, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    protected static AudioClip Clip(float seconds = 1f) => AudioClip.Create("blank", (int)(seconds * 1000), 1, 1000, false);

    /// <summary>AudioManager with its sounds and music from the data file and blank one-second clips.</summary>
    protected AudioManager Audio()
    {
        var audio = Make("AudioManager").AddComponent<AudioManager>();
        Data(audio);
        audio.myGameManager = gm;
        foreach (var s in audio.sounds.Concat(audio.music)) s.clip = Clip();
        return audio;
    }

    /// <summary>The catalogue managers and stats, filled from their data files.</summary>
    protected void Catalogues()
    {
        var go = Make("managers", typeof(weaponManager), typeof(startStatsManager), typeof(activeItemsManager), typeof(matsList), typeof(MatsManager), typeof(stats));
        Data(go.GetComponent<weaponManager>());
        Data(go.GetComponent<startStatsManager>());
        Data(go.GetComponent<activeItemsManager>());
        Data(go.GetComponent<matsList>());
        Data(go.GetComponent<MatsManager>());
        Data(go.GetComponent<stats>());
        Wire(go);
        foreach (var w in go.GetComponent<weaponManager>().weapons) w.weapon = Prefab(w.name);
    }

    /// <summary>A solid floor (tag and layer Ground) centred at a position.</summary>
    protected GameObject Ground(Vector3 position, Vector2 size)
    {
        var go = Make("ground", position, typeof(BoxCollider2D));
        go.tag = "Ground";
        go.layer = LayerMask.NameToLayer("Ground");
        go.GetComponent<BoxCollider2D>().size = size;
        return go;
    }
}
