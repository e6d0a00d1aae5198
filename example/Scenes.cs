// The example host's scenes and prefabs, built in code as the editor's scene and prefab files
// would hold them: objects, the game's scripts on them, the Inspector's values and the joins of
// buttons, sliders and dropdowns to the scripts' public methods. Art is blank; no game rule here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scene methods read every static field below, and roots is shared by Obj, Prefab and Active.
/// So gm must be set and MakePrefabs must have run before a scene method builds anything.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Obj copies this into every public gameManager field. If it were still null when objects are
    /// built, those fields would stay null.
    /// </summary>
    public static gameManager gm;
    /// <summary>
    /// Only parentless scene objects are kept here. Prefab takes its objects back out, and Active
    /// drops destroyed ones, so this list is the whole input of Active.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Filled once by MakePrefabs and then only read by MainMenu and Level, which wire them into
    /// the game's scripts.
    /// </summary>
    static GameObject bulletPrefab, firePrefab, rocketPrefab, grenadePrefab, laserPrefab, rayPrefab, muzzlePrefab,
        explosionPrefab, listPrefab, unlockListPrefab, matPrefab, hpBarPrefab;
    /// <summary>
    /// The first item of each pair is the game's category key; the second names objects and
    /// buttons. For example, ("gloves", "Gloves") gives the overlays GlovesOverlay and GlovesUnlock
    /// and the loadoutMenu field glovesText.
    /// </summary>
    static readonly (string category, string name)[] categories =
        { ("weapon", "Weapon"), ("activeItem", "ActiveItem"), ("class", "Class"), ("gloves", "Gloves"), ("boots", "Boots"), ("equipment", "Equipment") };

    /// <summary>Overwrites the target's fields from data/NAME.json (NAME defaults to its type).</summary>
    public static T Data<T>(T target, string name = null)
    {
        // The file sits in a data folder beside the running program and is named after the type
        // unless a name is given. For example, Data(managers.Get<stats>()) reads data/stats.json.
        string path = Path.Combine(AppContext.BaseDirectory, "data", (name ?? typeof(T).Name) + ".json");
        // JsonUtility.FromJsonOverwrite writes only the fields the JSON names, so every other
        // field keeps the value it had on the object.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(path), target);
        return target;
    }

    /// <summary>Every active object of the scenes, parents first.</summary>
    public static IEnumerable<GameObject> Active()
    {
        // A destroyed Unity object compares as false, so roots destroyed since the last call, such
        // as a spent explosion, are dropped here first.
        roots.RemoveAll(g => !g);
        // The ToList copy lets a caller walk the result lazily while new roots are added. Inactive
        // parents are still walked, but activeInHierarchy filters them out together with all their
        // children.
        return roots.ToList().SelectMany(Tree).Where(g => g.activeInHierarchy);
    }

    /// <summary>
    /// A depth-first walk: the object itself, then each child's subtree in child-index order, which
    /// is the parents-first order that Active promises.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject g) =>
        new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Tree(g.transform.GetChild(i).gameObject)));

    // ---- building blocks ----

    /// <summary>A new object with components; every gameManager field points at the asset, as the Inspector holds it.</summary>
    static GameObject Obj(string name, GameObject parent, params Type[] types)
    {
        // The components are added in the order the types are given.
        var go = new GameObject(name, types);
        // With worldPositionStays false, the object keeps its local position under the parent.
        // Only parentless objects become roots.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        else roots.Add(go);
        // Only components present at this point are filled. A component added later with
        // AddComponent is not, which is why Text and the HUD lines set myGameManager themselves.
        foreach (var b in go.GetComponents<MonoBehaviour>())
            foreach (var f in b.GetType().GetFields().Where(f => f.FieldType == typeof(gameManager))) f.SetValue(b, gm);
        return go;
    }

    /// <summary>
    /// The position is local to the parent and z is set to 0. Returning the object lets a call
    /// chain straight on from Obj.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static T Get<T>(this GameObject go) => go.GetComponent<T>();

    /// <summary>
    /// A prefab still gets the gameManager fields filled by Obj.
    /// </summary>
    static GameObject Prefab(string name, params Type[] types)
    {
        var go = Obj(name, null, types);
        // Removing it from roots keeps prefabs out of Active, so show and click never list them.
        roots.Remove(go);
        return Host.Prefab(go);
    }

    static GameObject Panel(string name, GameObject parent, bool active, params Type[] types)
    {
        // RectTransform comes first in the type list, ahead of any scripts.
        var go = Obj(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        // A panel made inactive here hides everything built under it from Active until some script
        // activates it.
        go.SetActive(active);
        return go;
    }

    static GameObject Text(string name, GameObject parent, string text = "", bool uiColor = false)
    {
        var go = Obj(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI));
        go.Get<TextMeshProUGUI>().text = text;
        // UIColor is added after Obj has run, so its gameManager field has to be set by hand.
        if (uiColor) go.AddComponent<UIColor>().myGameManager = gm;
        return go;
    }

    /// <summary>A button with its label; the listeners are its onClick calls as the Inspector lists them.</summary>
    static GameObject Btn(string name, GameObject parent, string label, params UnityAction[] onClick)
    {
        // Button needs the Image added here, and the label built next becomes child 0.
        // Program.Click finds a button by that label, and Loadout takes it with GetChild(0).
        var go = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
        Text(name + "Text", go, label);
        // Listeners are added, and so run, in the given order. A category button first hides its
        // screen, then shows the overlay, and only then calls the overlay's init.
        foreach (var call in onClick) go.Get<Button>().onClick.AddListener(call);
        return go;
    }

    /// <summary>A menu button with the game's buttons script: hides one screen, shows another.</summary>
    static GameObject Nav(string name, GameObject parent, string label, GameObject hide, GameObject show)
    {
        // The label is built by Btn, and the game's buttons script carries the hide and show
        // targets.
        var go = Btn(name, parent, label);
        var b = go.AddComponent<buttons>();
        b.hideObject = hide;
        b.showObject = show;
        return go;
    }

    /// <summary>
    /// A 1×1 texture with a rect covering it and the pivot at its centre.
    /// </summary>
    static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// One channel at 1000 samples a second, so the sample count is seconds times 1000. Clip(60f)
    /// makes 60000 samples, which is 60 s.
    /// </summary>
    static AudioClip Clip(float seconds) => AudioClip.Create("blank", (int)(seconds * 1000), 1, 1000, false);

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        // The existing collider is reused when there is one. The player is created with a
        // BoxCollider2D, so Box(player, 1f, 2f) resizes that collider.
        var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    // ---- prefabs (assets: Instantiate gives live copies) ----

    public static void MakePrefabs()
    {
        // The explosion is built first because the rocket and grenade prefabs below refer to it.
        explosionPrefab = Prefab("explosion", typeof(SpriteRenderer), typeof(destroyGameObject));
        // The explosion gets a longer time than the muzzle flash's 0.05.
        explosionPrefab.Get<destroyGameObject>().time = 0.5f;
        muzzlePrefab = Prefab("muzzleFlash", typeof(SpriteRenderer), typeof(destroyGameObject));
        muzzlePrefab.Get<destroyGameObject>().time = 0.05f;

        // The bullet and the laser bolt use the same bullet script, but they are separate prefabs.
        bulletPrefab = Projectile("bullet", typeof(bullet));
        laserPrefab = Projectile("laserBolt", typeof(bullet));
        firePrefab = Projectile("fire", typeof(fire));

        // A Rigidbody2D with the rocket script. Blast adds the hit image and the blast radius
        // under it.
        rocketPrefab = Prefab("rocket", typeof(Rigidbody2D), typeof(rocket));
        var r = rocketPrefab.Get<rocket>();
        // Passing the field as an out argument writes the radius object straight into the rocket's
        // dmgRadius.
        r.imgObject = Blast(rocketPrefab, out r.dmgRadius);
        r.explosion = explosionPrefab;

        grenadePrefab = Prefab("grenade", typeof(Rigidbody2D), typeof(grenadeProjectile));
        var g = grenadePrefab.Get<grenadeProjectile>();
        g.imgObject = Blast(grenadePrefab, out g.dmgRadius);
        g.explosion = explosionPrefab;
        // Only the grenade gets a gravity value. The rocket's is not set here.
        g.gravity = 10f;

        // The ray gun's beam: the ray is scaled along x to its length (1/46 of a unit unscaled).
        rayPrefab = Prefab("rayFire");
        var ray = Obj("ray", rayPrefab, typeof(SpriteRenderer), typeof(laserDamage));
        // The offset is half the width, so the box runs from the pivot out along +x. An x scale of
        // 230 gives a beam 230/46 = 5 units long.
        Box(ray, 1f / 46f, 0.2f, true).offset = new Vector2(1f / 92f, 0f);
        // Set to the player's tag.
        ray.Get<laserDamage>().shooterTag = "Player";
        Obj("rayEnd", rayPrefab, typeof(SpriteRenderer));

        // The delegate picks which menuItems method each list entry's click runs: selectThisItem
        // for the loadout lists, selectThisUnlockLoadout for the unlock lists.
        listPrefab = ListButton("listButton", m => m.selectThisItem);
        unlockListPrefab = ListButton("unlockListButton", m => m.selectThisUnlockLoadout);

        // The children are built in this order: name text, values (amount then price), image.
        matPrefab = Prefab("matButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(collectibleItems));
        Text("name", matPrefab);
        var values = Obj("values", matPrefab, typeof(RectTransform));
        Text("amount", values);
        Text("price", values);
        Obj("image", matPrefab, typeof(RectTransform), typeof(Image));

        // A segment's images at the full segment's size, which playerhp.cs leaves on a full segment.
        hpBarPrefab = Prefab("hpBar", typeof(RectTransform));
        // Both images use the full 25×40 segment size.
        Obj("gray", hpBarPrefab, typeof(RectTransform), typeof(Image)).Get<RectTransform>().sizeDelta = new Vector2(25f, 40f);
        Obj("amount", hpBarPrefab, typeof(RectTransform), typeof(Image)).Get<RectTransform>().sizeDelta = new Vector2(25f, 40f);
    }

    static GameObject Projectile(string name, Type script)
    {
        var go = Prefab(name, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(shootBullet), script);
        // The projectile collider is a 0.3×0.1 trigger.
        Box(go, 0.3f, 0.1f, true);
        return go;
    }

    /// <summary>The image child (colliderCheck, rocketHP) and the damage radius of a rocket or grenade.</summary>
    static GameObject Blast(GameObject parent, out GameObject radius)
    {
        // The img child carries the hit checks and is tagged Rocket.
        var img = Obj("img", parent, typeof(SpriteRenderer), typeof(colliderCheck), typeof(rocketHP));
        img.tag = "Rocket";
        // The hit box is a 0.4×0.2 trigger.
        Box(img, 0.4f, 0.2f, true);
        radius = Obj("radius", parent, typeof(CircleCollider2D), typeof(explosionRadius));
        // A trigger circle of radius 3 marks the area explosionRadius covers.
        radius.Get<CircleCollider2D>().radius = 3f;
        radius.Get<CircleCollider2D>().isTrigger = true;
        return img;
    }

    /// <summary>A list entry: name and info texts, its click joined to its own menuItems.</summary>
    static GameObject ListButton(string name, Func<menuItems, UnityAction> onClick)
    {
        var go = Prefab(name, typeof(RectTransform), typeof(Image), typeof(Button), typeof(menuItems));
        Text("name", go);
        Text("info", go);
        // onClick is called now, with this prefab's own menuItems, and the UnityAction it returns
        // is what gets added as the listener.
        go.Get<Button>().onClick.AddListener(onClick(go.Get<menuItems>()));
        return go;
    }

    /// <summary>A weapon held in the fire arm: child 0 is its fire point, child 1 the charging glow.</summary>
    static GameObject Weapon(string name)
    {
        var go = Prefab(name, typeof(SpriteRenderer));
        // The fire point is built first, so it is child 0. It sits 0.8 forward and 0.2 up from the
        // weapon's pivot.
        Obj("firePoint", go).At(0.8f, 0.2f);
        Obj("glow", go, typeof(SpriteRenderer));
        return go;
    }

    // ---- scene MainMenu ----

    public static void MainMenu()
    {
        // The AudioManager is filled from data/AudioManager.json before the blank clips are put on
        // its entries.
        var audio = Data(Obj("AudioManager", null, typeof(AudioManager)).Get<AudioManager>());
        // Every sound gets a 1 s blank clip, and the loop below gives every music entry 60 s.
        foreach (var s in audio.sounds) s.clip = Clip(1f);
        foreach (var s in audio.music) s.clip = Clip(60f);

        // All six managers share one object, and each is filled from its own data file, named
        // after its type.
        var managers = Obj("managers", null, typeof(weaponManager), typeof(startStatsManager), typeof(activeItemsManager),
            typeof(matsList), typeof(MatsManager), typeof(stats));
        Data(managers.Get<startStatsManager>());
        Data(managers.Get<activeItemsManager>());
        Data(managers.Get<MatsManager>());
        Data(managers.Get<stats>());
        // Each material from data gets a blank sprite in place of its picture.
        foreach (var m in Data(managers.Get<matsList>()).list) m.image = Blank();
        foreach (var w in Data(managers.Get<weaponManager>()).weapons)
        {
            // Every weapon from data gets its own held prefab, named after the weapon.
            w.weapon = Weapon(w.name);
            // The three laser types all share laserPrefab. Any type not listed, such as the
            // default gun's, gets null here.
            w.bullet = w.type switch
            {
                "ft" => firePrefab, "rl" => rocketPrefab, "gl" => grenadePrefab, "rg" => rayPrefab,
                "lg" or "ohlg" or "clg" => laserPrefab, _ => null
            };
        }

        Obj("EventSystem", null, typeof(EventSystem));
        var c = Obj("cursor", null, typeof(cursor)).Get<cursor>();
        c.cursorDefault = new Texture2D(1, 1);
        c.cursorDefaultGreen = new Texture2D(1, 1);
        // There are eight blank loading frames for each cursor colour.
        c.cursorLoading = Enumerable.Range(0, 8).Select(i => new Texture2D(1, 1)).ToArray();
        c.cursorLoadingGreen = Enumerable.Range(0, 8).Select(i => new Texture2D(1, 1)).ToArray();
        Obj("controller", null, typeof(detectControllerConnection));

        // The canvas carries mainMenu and screenMode.
        var canvas = Obj("canvas", null, typeof(RectTransform), typeof(mainMenu), typeof(screenMode));
        // Of all the screens, only menu and loadingScreen start active.
        var menu = Panel("menu", canvas, true, typeof(setSelectedGameObject));
        Text("title", menu, "MAIN MENU", true);
        // gameVersion is added after Obj, so its gameManager field is set by hand.
        Text("version", menu, "", true).AddComponent<gameVersion>().myGameManager = gm;

        var loading = Panel("loadingScreen", canvas, true, typeof(loadingScreen));
        var ls = loading.Get<loadingScreen>();
        // The loading bar gets only a RectTransform.
        ls.loadingBar = Obj("bar", loading, typeof(RectTransform));
        ls.logo = Obj("logo", loading, typeof(RectTransform), typeof(Image));
        Text("loadingText", loading, "Loading");

        // No player exists in this scene, so the dropdowns built by Settings get a null player.
        var settings = Settings(canvas, menu, null);
        var loadout = Loadout(canvas, menu);
        var unlock = Panel("unlock", canvas, false);
        var depot = Panel("depot", canvas, false, typeof(depotCollectible), typeof(setSelectedGameObject));
        var scores = Scores(canvas, menu);

        // The material detail, shared by the depot and the unlock overlays; its Back shows whoever opened it.
        var detail = Panel("collectibleDetail", canvas, false, typeof(collectibleDetail));
        // Each field of collectibleDetail is given its text or image object in turn.
        var cd = detail.Get<collectibleDetail>();
        cd.title = Text("title", detail);
        cd.img = Obj("image", detail, typeof(RectTransform), typeof(Image));
        cd.amount = Text("amount", detail);
        cd.pricebuy = Text("priceBuy", detail);
        cd.pricesell = Text("priceSell", detail);
        cd.funds = Text("funds", detail);
        cd.error = Text("error", detail);
        // Buy and Sell call the detail script's own methods.
        Btn("Buy", detail, "Buy", cd.buyCollectible);
        Btn("Sell", detail, "Sell", cd.sellCollectible);
        // show is left null. The depot and every unlock overlay get this button as
        // collectibleDetailBack.
        var detailBack = Nav("Back", detail, "Back", detail, null);

        var dc = depot.Get<depotCollectible>();
        Text("depotTitle", depot, "Depot");
        dc.funds = Text("funds", depot);
        dc.listContent = Obj("list", depot, typeof(RectTransform));
        // The depot builds its list from the material button prefab.
        dc.spawnButton = matPrefab;
        dc.collectibleDetail = detail;
        dc.collectibleDetailBack = detailBack;
        Nav("Back", depot, "Back", depot, menu);

        Text("unlockTitle", unlock, "Unlock");
        // C# gives each foreach pass its own overlay and ul, so the lambdas below open the overlay
        // of their own category, not the last one built.
        foreach (var (category, name) in categories)
        {
            var overlay = Panel(name + "Unlock", canvas, false, typeof(unlockLoadout), typeof(setSelectedGameObject));
            var ul = overlay.Get<unlockLoadout>();
            ul.category = category;
            ul.title = Text("title", overlay);
            ul.listContent = Obj("list", overlay, typeof(RectTransform));
            ul.listButton = unlockListPrefab;
            ul.matsContent = Obj("mats", overlay, typeof(RectTransform));
            ul.matsButton = matPrefab;
            // The Unlock button has no listener here; only its reference is given to
            // unlockLoadout.
            ul.unlockButton = Btn("Unlock", overlay, "Unlock");
            ul.unlockText = Text("needMaterials", overlay, "Not enough materials");
            ul.backButton = Nav("Back", overlay, "Back", overlay, unlock);
            ul.collectibleDetail = detail;
            ul.collectibleDetailBack = detailBack;
            // This is added to the unlock screen, not the overlay. The listeners hide the unlock
            // screen, show the overlay, and then call its init.
            Btn(name, unlock, name, () => unlock.SetActive(false), () => overlay.SetActive(true), ul.initUnlockLoadoutOverlay);
        }
        Nav("Back", unlock, "Back", unlock, menu);

        // Play only hides the menu and shows the loading screen. It is kept so the menu can select
        // it.
        var play = Nav("Play", menu, "Play", menu, loading);
        // setButtonText runs after the loadout screen is shown.
        Btn("Loadout", menu, "Loadout", () => menu.SetActive(false), () => loadout.SetActive(true), loadout.Get<loadoutMenu>().setButtonText);
        Nav("Unlock", menu, "Unlock", menu, unlock);
        Nav("Depot", menu, "Depot", menu, depot);
        Nav("Scores", menu, "Scores", menu, scores);
        Nav("Settings", menu, "Settings", menu, settings);
        // The menu's setSelectedGameObject gets Play as its selected object.
        menu.Get<setSelectedGameObject>().selectedObject = play;
    }

    /// <summary>The loadout screen (loadoutMenu) with one button and one loadoutOverlay a category.</summary>
    static GameObject Loadout(GameObject canvas, GameObject menu)
    {
        var loadout = Panel("loadout", canvas, false, typeof(loadoutMenu));
        var lm = loadout.Get<loadoutMenu>();
        // The loadout screen and each overlay use the same list entry prefab.
        lm.spawnButton = listPrefab;
        Text("loadoutTitle", loadout, "Loadout");
        foreach (var (category, name) in categories)
        {
            var overlay = Panel(name + "Overlay", canvas, false, typeof(loadoutOverlay), typeof(setSelectedGameObject));
            var lo = overlay.Get<loadoutOverlay>();
            lo.category = category;
            lo.title = Text("title", overlay);
            lo.listContent = Obj("list", overlay, typeof(RectTransform));
            lo.text = Text("description", overlay);
            lo.spawnButton = listPrefab;
            // The overlay's Back hides the overlay, shows the loadout again and calls
            // setButtonText.
            Btn("Back", overlay, "Back", () => overlay.SetActive(false), () => loadout.SetActive(true), lm.setButtonText);
            // A slot starts with an empty label.
            var slot = Btn(name, loadout, "", () => loadout.SetActive(false), () => overlay.SetActive(true), lo.initLoadOutOverlay);
            // The field name is built from the category key, so "activeItem" sets
            // loadoutMenu.activeItemText. The value is the slot's label, child 0 from Btn.
            typeof(loadoutMenu).GetField(category + "Text").SetValue(lm, slot.transform.GetChild(0).gameObject);
        }
        Nav("Back", loadout, "Back", loadout, menu);
        return loadout;
    }

    static GameObject Scores(GameObject canvas, GameObject menu)
    {
        var scores = Panel("scores", canvas, false, typeof(scoreMenu));
        var sm = scores.Get<scoreMenu>();
        Text("scoresTitle", scores, "Scores");
        sm.totalValue = Text("total", scores);
        sm.extractedValue = Text("extracted", scores);
        sm.shotsValue = Text("shotsFired", scores);
        sm.enemiesValue = Text("enemiesKilled", scores);
        sm.scoreBoard = Obj("scoreBoard", scores, typeof(RectTransform));
        // Five rows, each labelled "1." to "5.", with empty name and score texts.
        for (int i = 1; i <= 5; i++)
        {
            var row = Obj("row" + i, sm.scoreBoard, typeof(RectTransform));
            Text("rank" + i, row, i + ".");
            Text("name" + i, row);
            Text("score" + i, row);
        }
        Nav("Back", scores, "Back", scores, menu);
        return scores;
    }

    /// <summary>The settings screen: sliders Music, Sound, FOV and dropdowns UIColor, Screen, AimMode, JumpMode.</summary>
    static GameObject Settings(GameObject parent, GameObject back, GameObject player)
    {
        var settings = Panel("settings", parent, false, typeof(setSelectedGameObject));
        foreach (var type in new[] { "Music", "Sound", "FOV" })
        {
            // Each slider carries both the UI Slider and the game's slider script.
            var go = Obj(type, settings, typeof(RectTransform), typeof(Slider), typeof(slider));
            var s = go.Get<slider>();
            s.type = type;
            s.textObject = Text(type + "Value", settings);
            var bar = go.Get<Slider>();
            // FOV runs from 0 to 20, and Music and Sound from 0 to 1.
            bar.maxValue = type == "FOV" ? 20f : 1f;
            // The new value is not passed on. The chosen method is called on the script captured
            // in that pass.
            bar.onValueChanged.AddListener(type == "Music" ? v => s.sliderMusic() : type == "Sound" ? v => s.sliderSound() : v => s.sliderFOV());
            // Music, the first slider, is what the settings panel's setSelectedGameObject gets.
            if (type == "Music") settings.Get<setSelectedGameObject>().selectedObject = go;
        }
        foreach (var type in new[] { "UIColor", "Screen", "AimMode", "JumpMode" })
        {
            var go = Obj(type, settings, typeof(RectTransform), typeof(TMP_Dropdown), typeof(dropdown));
            var d = go.Get<dropdown>();
            d.type = type;
            // In the main menu this is null; Level passes its player.
            d.player = player;
            // The chosen lambda ignores the index and calls the dropdown script's method for its
            // type.
            UnityAction<int> set = type == "UIColor" ? v => d.setUIColor() : type == "Screen" ? v => d.setScreen()
                : type == "AimMode" ? v => d.setAimMode() : v => d.setJumpMode();
            go.Get<TMP_Dropdown>().onValueChanged.AddListener(set);
        }
        Nav("Back", settings, "Back", settings, back);
        return settings;
    }

    // ---- scene LevelGenerated ----

    public static void Level()
    {
        Obj("EventSystem", null, typeof(EventSystem));
        var cam = Obj("camera", null, typeof(Camera), typeof(cameraFOV));
        // The MainCamera tag is set.
        cam.tag = "MainCamera";
        // At z = -10 the camera sits in front of everything placed at z = 0.
        cam.transform.position = new Vector3(5f, 1f, -10f);

        var ground = Obj("ground", null).At(0f, -1f);
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        // The 2-unit box at y = -1 puts the top of the floor at y = 0. At 60 wide, it runs from x
        // = -30 to x = 30.
        Box(ground, 60f, 2f);

        var hud = Obj("hud", null, typeof(RectTransform));
        Text("score", hud, "", true).AddComponent<score>().myGameManager = gm;
        Text("tooltip", hud).AddComponent<tooltip>().myGameManager = gm;
        var ammo = Text("ammo", hud, "", true);
        var maxAmmo = Text("maxAmmo", hud, "", true);
        var hp = Obj("hp", hud, typeof(RectTransform));
        var blood = Obj("blood", hud, typeof(RectTransform), typeof(CanvasGroup));
        // The blood overlay starts fully transparent.
        blood.Get<CanvasGroup>().alpha = 0f;

        var player = Obj("player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(playerHP), typeof(shoot),
            typeof(playerdirection), typeof(playercontroller)).At(0f, 1f);
        player.tag = "Player";
        // The player's linear drag is set to 10.
        player.Get<Rigidbody2D>().drag = 10f;
        // The box is 2 high and centred at y = 1, so the player spans y = 0 to y = 2 and stands on
        // the floor's top.
        Box(player, 1f, 2f);
        player.Get<playerdirection>().sprite = Obj("sprite", player, typeof(SpriteRenderer));
        // The trigger child is a 1.1×2.1 box, a little larger than the player's body.
        Box(Obj("trigger", player, typeof(playerTrigger)), 1.1f, 2.1f, true);
        var arm = Obj("fireArm", player).At(0f, 0.2f);
        var ch = Obj("crosshairs", arm, typeof(gamepadCrossHair)).Get<gamepadCrossHair>();
        // The crosshair container sits 3 units out along the fire arm's x axis.
        ch.container = Obj("container", ch.gameObject).At(3f, 0f);
        ch.crosshair = Obj("crosshair", ch.container, typeof(SpriteRenderer));
        ch.reloading = Obj("reloading", ch.container, typeof(SpriteRenderer));
        Obj("weapon", arm, typeof(SpriteRenderer));
        var sh = player.Get<shoot>();
        sh.fireArm = arm;
        // shoot and playercontroller are given the same fire arm object.
        player.Get<playercontroller>().fireArm = arm;
        sh.bullet = bulletPrefab;
        sh.muzzleFlash = muzzlePrefab;
        sh.currentAmmoUI = ammo;
        sh.maxAmmoUI = maxAmmo;
        var php = player.Get<playerHP>();
        php.hpcontainer = hp;
        php.hpbar = hpBarPrefab;
        php.blood = blood;

        var menu = Obj("ingameMenu", null, typeof(RectTransform), typeof(ingameMenu));
        var im = menu.Get<ingameMenu>();
        // The pause panel starts inactive, and so do gameOver and gameWon below.
        im.menuObject = Panel("pause", menu, false);
        Text("paused", im.menuObject, "Paused");
        var so = Obj("statsOverview", im.menuObject, typeof(statsOverview)).Get<statsOverview>();
        so.textLeft = Text("statsPlayer", so.gameObject).Get<TextMeshProUGUI>();
        so.textRight = Text("statsWeapon", so.gameObject).Get<TextMeshProUGUI>();
        // This settings screen gets the player, and its Back returns to the pause panel.
        im.settingsObject = Settings(menu, im.menuObject, player);
        Nav("Settings", im.menuObject, "Settings", im.menuObject, im.settingsObject);
        im.gameOver = Panel("gameOver", menu, false);
        Text("gameOverText", im.gameOver, "Game over");
        Text("gameOverScore", im.gameOver).AddComponent<gameOverScore>().myGameManager = gm;
        im.gameWon = Panel("gameWon", menu, false);
        Text("gameWonText", im.gameWon, "Level cleared");

        // A crawler walking the ground with its sensors, and a tower that shoots along the floor. The
        // crawler's pivot is at its feet, which crawler1Move turns about at an edge; the groundCheck
        // under its front foot still touches the side of the floor after that turn.
        var crawler = Obj("crawler", null, typeof(Rigidbody2D), typeof(enemyHP), typeof(crawler1Move)).At(-8f, 0f);
        crawler.tag = "Enemy";
        // The 0.9-high box is raised by 0.45, so it spans y = 0 to y = 0.9 and the feet rest on
        // the floor's top.
        Box(crawler, 1f, 0.9f).offset = new Vector2(0f, 0.45f);
        // The crawler gets 30 health, and the tower below gets 100.
        crawler.Get<enemyHP>().health = 30f;
        crawler.Get<enemyHP>().explosion = explosionPrefab;
        var cm = crawler.Get<crawler1Move>();
        cm.enemy = crawler;
        // The front check sits 0.6 along -x, so the crawler faces -x as placed.
        cm.frontCheck = Obj("frontCheck", crawler, typeof(frontCheck)).At(-0.6f, 0.45f);
        Box(cm.frontCheck, 0.2f, 0.5f, true);
        // The 0.3 box centred at y = -0.15 reaches 0.3 below the crawler's feet, from y = -0.3 to
        // y = 0.
        cm.groundCheck = Obj("groundCheck", crawler, typeof(groundCheck)).At(-0.1f, -0.15f);
        Box(cm.groundCheck, 0.3f, 0.3f, true);

        var tower = Obj("tower", null, typeof(enemyHP), typeof(tower1shoot)).At(12f, 1.5f);
        tower.tag = "Enemy";
        // The 3-high box centred at y = 1.5 spans y = 0 to y = 3, standing on the floor.
        Box(tower, 1f, 3f);
        tower.Get<enemyHP>().health = 100f;
        tower.Get<enemyHP>().explosion = explosionPrefab;
        var ts = tower.Get<tower1shoot>();
        // In world space the fire point lands at (11.4, 1) and the target point at (10, 1): 1.4
        // units apart along -x, both at height 1.
        ts.firePoint = Obj("firePoint", tower).At(-0.6f, -0.5f);
        ts.targetPoint = Obj("targetPoint", tower).At(-2f, -0.5f);
        // The tower fires the same bullet prefab as the player's default gun.
        ts.bullet = bulletPrefab;
    }
}
