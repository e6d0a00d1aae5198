/*
 * Builds pieces of the main menu by hand from RectTransforms, texts, buttons and the game's menu
 * scripts, joining each button, slider and dropdown listener as the scene does, then drives them
 * with clicks, value changes and frames. The tests cover boot audio and version, saved settings,
 * UI colour, controller reconnection, class choice, unlocking with materials, depot trading, the
 * score menu and the loading screen. Persistence is checked by saving, calling NewRun and
 * rebuilding the same screen, so the second half of such a test sees only what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs: boot, settings, UI colour, controller, loadout, unlock, depot, scores, loading.</summary>
public class MenuTests : Rig
{
    /// <summary>
    /// Every UI object gets a RectTransform first; a null parent makes a root object, any other a
    /// child at the parent's origin.
    /// </summary>
    GameObject Ui(GameObject parent, string name, params Type[] types)
    {
        var all = new[] { typeof(RectTransform) }.Concat(types).ToArray();
        return parent == null ? Make(name, all) : Child(parent, name, Vector3.zero, all);
    }

    GameObject Label(GameObject parent, string name) => Ui(parent, name, typeof(TextMeshProUGUI));

    /// <summary>
    /// Listeners run in the order given, and tests rely on it: the open button activates the menu
    /// before setButtonText, and the class button shows the overlay before initLoadOutOverlay fills
    /// it.
    /// </summary>
    Button ButtonTo(GameObject parent, string name, params UnityAction[] calls)
    {
        var button = Ui(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (var call in calls) button.onClick.AddListener(call);
        return button;
    }

    static string Shown(GameObject label) => label.GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// GetComponentsInChildren returns the root first, then the children depth first, so texts come
    /// back in hierarchy order; the row and material asserts depend on that order.
    /// </summary>
    static string[] Texts(GameObject root) => root.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();
    /// <summary>
    /// Only direct children of the list are returned, one per spawned row, in sibling order.
    /// </summary>
    static List<GameObject> Rows(GameObject list) => list.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
    static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    /// <summary>A list entry (menuItems) with name and info texts; a click calls the given method of its copy.</summary>
    GameObject Entry(Func<menuItems, UnityAction> click)
    {
        var entry = Prefab("entry", typeof(RectTransform), typeof(Image), typeof(Button), typeof(menuItems));
        Label(entry, "name");
        Label(entry, "info");
        entry.GetComponent<Button>().onClick.AddListener(click(entry.GetComponent<menuItems>()));
        return entry;
    }

    /// <summary>A material row (collectibleItems): name, then amount and price, then the picture.</summary>
    GameObject MatRow()
    {
        // The order of the children fixes the order Texts returns: name, amount, price, as the
        // depot and unlock asserts expect.
        var row = Prefab("mat", typeof(RectTransform), typeof(Image), typeof(Button), typeof(collectibleItems));
        Label(row, "name");
        var numbers = Ui(row, "numbers");
        Label(numbers, "amount");
        Label(numbers, "price");
        Ui(row, "image", typeof(Image));
        return row;
    }

    [Fact]
    public void BootPlaysMusicAndSoundsAtTheSavedVolumesAndShowsTheVersion()
    {
        (gm.musicVolume, gm.soundVolume) = (0.6f, 0.4f);
        // 0.6 and 0.4 are saved, then the live values are overwritten with 1, so the asserts pass
        // only if boot loads the saved ones; isLoading is set to show that boot clears it.
        gm.SaveSettings();
        (gm.musicVolume, gm.soundVolume, gm.isLoading) = (1f, 1f, true);
        var audio = Audio();
        Make("menu", typeof(mainMenu));
        var version = Make("version", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(gameVersion));
        Frames(1);

        Assert.Same(audio, AudioManager.instance);
        Assert.False(gm.isLoading);
        Assert.Equal("0.1.0", Shown(version));
        // The music plays on the audio object's last AudioSource, with one of the listed clips at
        // the saved 0.6.
        var music = audio.gameObject.GetComponents<AudioSource>().Last();
        Assert.Contains(music.clip, audio.music.Select(m => m.clip));
        Assert.Equal(0.6f, music.volume);
        Frames(70); // the one-second track has ended
        Assert.True(music.isPlaying);

        // A sound played at 0.5 is scaled by the sound volume: 0.5 x 0.4 = 0.2. Stop then fades
        // it: three frames later the volume is between 0.1 and 0.19 and still playing, and twenty
        // frames after that it has stopped.
        audio.Play("flamethrower", 0.5f);
        var flame = audio.sounds.First(s => s.name == "flamethrower").source;
        Assert.Equal(0.2f, flame.volume, 5);
        audio.Stop("flamethrower");
        Frames(3);
        Assert.InRange(flame.volume, 0.1f, 0.19f);
        Assert.True(flame.isPlaying);
        Frames(20);
        Assert.False(flame.isPlaying);
    }

    /// <summary>The Music, Sound and FOV sliders and the four dropdowns, joined as the Inspector joins them.</summary>
    (Slider[] sliders, TMP_Dropdown[] dropdowns) SettingsMenu()
    {
        // Each listener drops the new value and calls the matching slider method; FOV runs to 20
        // and both volumes to 1.
        var sliders = new[] { "Music", "Sound", "FOV" }.Select(type =>
        {
            var go = Make(type, typeof(RectTransform), typeof(Slider), typeof(slider));
            var script = go.GetComponent<slider>();
            (script.type, script.textObject) = (type, Label(go, "value"));
            var call = type == "Music" ? script.sliderMusic : type == "Sound" ? script.sliderSound : (UnityAction)script.sliderFOV;
            var ui = go.GetComponent<Slider>();
            ui.maxValue = type == "FOV" ? 20f : 1f;
            ui.onValueChanged.AddListener(_ => call());
            return ui;
        }).ToArray();
        var dropdowns = new[] { "UIColor", "Screen", "AimMode", "JumpMode" }.Select(type =>
        {
            var go = Make(type, typeof(RectTransform), typeof(TMP_Dropdown), typeof(dropdown));
            var script = go.GetComponent<dropdown>();
            script.type = type;
            var call = type == "UIColor" ? script.setUIColor : type == "Screen" ? script.setScreen : type == "AimMode" ? script.setAimMode : (UnityAction)script.setJumpMode;
            go.GetComponent<TMP_Dropdown>().onValueChanged.AddListener(_ => call());
            return go.GetComponent<TMP_Dropdown>();
        }).ToArray();
        Make("screenMode", typeof(screenMode));
        return (sliders, dropdowns);
    }

    [Fact]
    public void SettingsAreSavedAndShownAgainInANewRun()
    {
        var audio = Audio();
        var (sliders, dropdowns) = SettingsMenu();
        Frames(1);
        // Moving the music slider must change the playing music's volume at once, without running
        // a frame.
        sliders[0].value = 0.8f;
        Assert.Equal(0.8f, audio.gameObject.GetComponents<AudioSource>().Last().volume, 5);
        (sliders[1].value, sliders[2].value) = (0.3f, 10f);
        (dropdowns[0].value, dropdowns[1].value, dropdowns[2].value, dropdowns[3].value) = (1, 3, 2, 1);
        // Screen option 3, set just above, is expected to give a windowed screen.
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);

        NewRun();
        // The screen mode is forced to another value before the rebuild, so windowed afterwards
        // can only come from the loaded setting.
        Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        Audio();
        (sliders, dropdowns) = SettingsMenu();
        Frames(1);

        Assert.Equal(new[] { 0.8f, 0.3f, 10f }, sliders.Select(s => s.value));
        // Each slider shows its value with two decimals, FOV included.
        Assert.Equal(new[] { "0.80", "0.30", "10.00" }, sliders.Select(s => Texts(s.gameObject)[0]));
        Assert.Equal(new[] { 1, 3, 2, 1 }, dropdowns.Select(d => d.value));
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
    }

    [Fact]
    public void UIColorSettingPaintsTextsTooltipCursorCrosshairAndHPBar()
    {
        Catalogues();
        var title = Make("title", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(UIColor)).GetComponent<TextMeshProUGUI>();
        var tip = Make("tooltip", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(tooltip)).GetComponent<TextMeshProUGUI>();
        var pointer = Make("cursor", typeof(cursor)).GetComponent<cursor>();
        (pointer.cursorDefault, pointer.cursorDefaultGreen) = (new Texture2D(256, 256), new Texture2D(256, 256));
        // The loading cursor arrays are left empty; only the two default textures are compared.
        pointer.cursorLoading = pointer.cursorLoadingGreen = new Texture2D[0];
        var player = Make("player", typeof(playerHP));
        var hp = player.GetComponent<playerHP>();
        (hp.hpcontainer, hp.blood, hp.hpbar) = (Ui(player, "hp"), Make("blood", typeof(CanvasGroup)), Prefab("hpbar", typeof(RectTransform)));
        Ui(hp.hpbar, "gray", typeof(Image));
        Ui(hp.hpbar, "amount", typeof(Image));
        var aim = Child(player, "aim", Vector3.zero, typeof(gamepadCrossHair)).GetComponent<gamepadCrossHair>();
        aim.container = Child(aim.gameObject, "container", Vector3.zero);
        aim.crosshair = Child(aim.container, "crosshair", Vector3.zero, typeof(SpriteRenderer));
        aim.reloading = Child(aim.container, "reloading", Vector3.zero, typeof(SpriteRenderer));
        var setting = Make("UIColor", typeof(RectTransform), typeof(TMP_Dropdown), typeof(dropdown));
        var script = setting.GetComponent<dropdown>();
        (script.type, script.player) = ("UIColor", player);
        setting.GetComponent<TMP_Dropdown>().onValueChanged.AddListener(_ => script.setUIColor());

        // The tooltip is compared on red, green and blue only, so its alpha may differ; all twenty
        // images under the HP container must carry the colour.
        void Shows(Color colour, Texture2D cursor)
        {
            Assert.Equal(colour, title.color);
            Assert.Equal((colour.r, colour.g, colour.b), (tip.color.r, tip.color.g, tip.color.b));
            Assert.Same(cursor, Cursor.texture);
            Assert.Equal(colour, aim.crosshair.GetComponent<SpriteRenderer>().color);
            Assert.Equal(20, hp.hpcontainer.GetComponentsInChildren<Image>().Count(i => i.color == colour));
        }
        Frames(1);
        Shows(gm.yellow, pointer.cursorDefault);
        // Option 1 switches every painted element from yellow to green, the cursor texture
        // included.
        setting.GetComponent<TMP_Dropdown>().value = 1;
        Frames(1);
        Shows(gm.green, pointer.cursorDefaultGreen);
    }

    [Fact]
    public void ConnectingAControllerSelectsTheMenusButtonAgain()
    {
        Make("EventSystem", typeof(EventSystem));
        Make("controller", typeof(detectControllerConnection));
        var play = ButtonTo(null, "play").gameObject;
        play.AddComponent<buttons>();
        var quit = ButtonTo(null, "quit").gameObject;
        Make("menu", typeof(setSelectedGameObject)).GetComponent<setSelectedGameObject>().selectedObject = play;
        // A joystick list holding only an empty name counts as no controller.
        Host.SetJoysticks("");
        Frames(2);
        Assert.False(gm.controllerConnected);
        // Selection is moved off play, so only the reconnect can select it again.
        EventSystem.current.SetSelectedGameObject(quit);

        Host.SetJoysticks("", "Wireless Controller");
        Frames(2);

        Assert.True(gm.controllerConnected);
        Assert.Same(play, Selected);
    }

    /// <summary>The loadout menu (opened by the main menu's Loadout button) with its class button, and the class overlay.</summary>
    (loadoutMenu menu, loadoutOverlay overlay, Button open, Button classes, Button close) LoadoutScreen()
    {
        Make("EventSystem", typeof(EventSystem));
        Catalogues();
        var menu = Make("loadout", typeof(RectTransform), typeof(loadoutMenu)).GetComponent<loadoutMenu>();
        var names = new[] { "weapon", "activeItem", "class", "gloves", "boots", "equipment" }.Select(n => Label(menu.gameObject, n)).ToArray();
        (menu.weaponText, menu.activeItemText, menu.classText, menu.glovesText, menu.bootsText, menu.equipmentText) = (names[0], names[1], names[2], names[3], names[4], names[5]);
        var overlay = Make("overlay", typeof(RectTransform), typeof(setSelectedGameObject), typeof(loadoutOverlay)).GetComponent<loadoutOverlay>();
        overlay.category = "class";
        (overlay.title, overlay.text, overlay.listContent) = (Label(overlay.gameObject, "title"), Label(overlay.gameObject, "text"), Ui(overlay.gameObject, "list"));
        overlay.spawnButton = Entry(item => item.selectThisItem);
        // Close updates the loadout texts before hiding the overlay, so the chosen class shows at
        // once.
        var close = ButtonTo(overlay.gameObject, "close", menu.setButtonText, () => overlay.gameObject.SetActive(false));
        var classes = ButtonTo(menu.gameObject, "class", () => overlay.gameObject.SetActive(true), overlay.initLoadOutOverlay);
        var open = ButtonTo(null, "loadoutButton", () => menu.gameObject.SetActive(true), menu.setButtonText);
        menu.gameObject.SetActive(false);
        overlay.gameObject.SetActive(false);
        return (menu, overlay, open, classes, close);
    }

    [Fact]
    public void ChosenClassIsDescribedSavedAndShownAgainInANewRun()
    {
        var screen = LoadoutScreen();
        Frames(1);
        // Making the second class selectable enables Tank; the last two classes stay disabled.
        startStatsManager.instance.startClass[1].selectable = true;
        screen.open.onClick.Invoke();
        screen.classes.onClick.Invoke();
        Frames(1);
        var entries = Rows(screen.overlay.listContent);
        Assert.Equal("Soldier", Shown(screen.menu.classText));
        Assert.Equal(new[] { "Soldier", "Tank", "Sniper", "Pyromaniac" }, entries.Select(e => Texts(e)[0]));
        Assert.Equal(new[] { false, false, true, true }, entries.Select(e => e.GetComponent<menuItems>().disabled));
        // The overlay selects the row of the class in use, Soldier at first.
        Assert.Same(entries[0], Selected);
        Assert.Equal("<b>Soldier</b>\nTrained with every gun\nBullet damage: 2\n", Shown(screen.overlay.text));

        entries[1].GetComponent<Button>().onClick.Invoke();
        Assert.StartsWith("<b>Tank</b>\nSlow, but takes a beating\nMax HP: 50\nArmor: 25%\n", Shown(screen.overlay.text));
        screen.close.onClick.Invoke();
        Assert.Equal("Tank", Shown(screen.menu.classText));

        // After the new run the saved Tank is shown and its row, index 1, is selected.
        NewRun();
        screen = LoadoutScreen();
        Frames(1);
        screen.open.onClick.Invoke();
        screen.classes.onClick.Invoke();
        Frames(1);
        Assert.Equal("Tank", Shown(screen.menu.classText));
        Assert.Same(Rows(screen.overlay.listContent)[1], Selected);
    }

    [Fact]
    public void UnlockTakesTheMaterialsAndMakesTheClassSelectable()
    {
        Make("EventSystem", typeof(EventSystem));
        Catalogues();
        var screen = Make("unlock", typeof(RectTransform), typeof(setSelectedGameObject), typeof(unlockLoadout)).GetComponent<unlockLoadout>();
        var go = screen.gameObject;
        screen.category = "class";
        (screen.title, screen.listContent, screen.matsContent) = (Label(go, "title"), Ui(go, "list"), Ui(go, "mats"));
        (screen.listButton, screen.matsButton) = (Entry(item => item.selectThisUnlockLoadout), MatRow());
        (screen.unlockButton, screen.unlockText, screen.backButton) = (ButtonTo(go, "unlock").gameObject, Label(go, "unlockText"), ButtonTo(go, "back").gameObject);
        var classes = ButtonTo(null, "unlockClass", screen.initUnlockLoadoutOverlay);
        Frames(1);
        // One scrap and one cell are the materials the first locked class is expected to need,
        // priced 20 and 200 in the list.
        MatsManager.instance.totalMats.Add(new MatCollected { code = "scrap", amount = 1 });
        MatsManager.instance.totalMats.Add(new MatCollected { code = "cell", amount = 1 });

        classes.onClick.Invoke();
        Frames(1);
        var entries = Rows(screen.listContent);
        // In the unlock list only the first class is disabled, and selection starts on the first
        // enabled row.
        Assert.Equal(new[] { true, false, false, false }, entries.Select(e => e.GetComponent<menuItems>().disabled));
        Assert.Same(entries[1], Selected);
        Assert.Equal(new[] { "Scrap metal", "Amount: 1", "Price: 20", "Power cell", "Amount: 1", "Price: 200" }, Texts(screen.matsContent));
        Assert.True(screen.unlockButton.activeSelf);
        Assert.False(screen.unlockText.activeSelf);

        // Unlocking spends both materials and moves selection to the next class, whose wire and
        // crystal are not owned, so the button hides and the text shows instead.
        screen.unlockButton.GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Same(Rows(screen.listContent)[2], Selected);
        Assert.Equal(new[] { "Copper wire", "Amount: 0", "Price: 40", "Focus crystal", "Amount: 0", "Price: 400" }, Texts(screen.matsContent));
        Assert.True(screen.unlockText.activeSelf);
        Assert.False(screen.unlockButton.activeSelf);
        // The loadout is reloaded to prove the unlock was saved, and every total material is now
        // zero.
        Data(startStatsManager.instance);
        gm.LoadLoadout();
        Assert.True(startStatsManager.instance.startClass[1].selectable);
        Assert.All(MatsManager.instance.totalMats, mat => Assert.Equal(0, mat.amount));

        // A material listed twice costs two units: one is not enough.
        MatsManager.instance.totalMats.Add(new MatCollected { code = "wire", amount = 1 });
        screen.setUnlockMats(new List<string> { "wire", "wire" });
        Assert.False(screen.unlockButton.activeSelf);
    }

    [Fact]
    public void DepotBuysAndSellsAgainstTheFundsAndTheListShowsTheNewAmount()
    {
        Make("EventSystem", typeof(EventSystem));
        Catalogues();
        var depot = Make("depot", typeof(RectTransform), typeof(setSelectedGameObject), typeof(depotCollectible)).GetComponent<depotCollectible>();
        (depot.funds, depot.listContent, depot.spawnButton) = (Label(depot.gameObject, "funds"), Ui(depot.gameObject, "list"), MatRow());
        var detail = Make("detail", typeof(RectTransform), typeof(collectibleDetail)).GetComponent<collectibleDetail>();
        var panel = detail.gameObject;
        (detail.img, detail.title, detail.amount) = (Ui(panel, "img", typeof(Image)), Label(panel, "title"), Label(panel, "amount"));
        (detail.pricebuy, detail.pricesell, detail.funds, detail.error) = (Label(panel, "buy"), Label(panel, "sell"), Label(panel, "funds"), Label(panel, "error"));
        var buy = ButtonTo(panel, "buyButton", detail.buyCollectible);
        var sell = ButtonTo(panel, "sellButton", detail.sellCollectible);
        var back = ButtonTo(panel, "back");
        back.gameObject.AddComponent<buttons>().hideObject = panel;
        (depot.collectibleDetail, depot.collectibleDetailBack) = (panel, back.gameObject);
        panel.SetActive(false);
        // The depot's funds are the extracted score, 500.
        gm.extractedScore = 500;
        Frames(1);
        // Row 3 of the depot list is the power cell, bought at 200 and sold at 100.
        var cell = Rows(depot.listContent)[3];
        Assert.Equal("500", Shown(depot.funds));
        Assert.Equal(new[] { "Power cell", "Amount: 0", "Price: 200" }, Texts(cell));

        cell.GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Equal(new[] { "Power cell", "200", "100", "0", "500" }, new[] { detail.title, detail.pricebuy, detail.pricesell, detail.amount, detail.funds }.Select(Shown));
        // Selling with none owned shows an error, which is cleared again by 65 frames later.
        sell.onClick.Invoke();
        Frames(1);
        Assert.Equal("You don't have any", Shown(detail.error));
        Frames(65);
        Assert.Equal("", Shown(detail.error));
        // Three buys at 200 from 500: two succeed, leaving 100 and an amount of 2, and the third
        // fails; selling one back for 100 leaves an amount of 1 and funds of 200.
        buy.onClick.Invoke();
        buy.onClick.Invoke();
        buy.onClick.Invoke();
        Frames(1);
        Assert.Equal("Not enough funds", Shown(detail.error));
        sell.onClick.Invoke();
        Assert.Equal(("1", "200"), (Shown(detail.amount), Shown(detail.funds)));

        // Back hides the detail panel; the depot's funds and the row's amount must already show
        // the trades.
        back.onClick.Invoke();
        Assert.Equal("200", Shown(depot.funds));
        Assert.Equal("Amount: 1", Texts(cell)[1]);
    }

    [Fact]
    public void ScoreMenuShowsTheSavedScoresAndHighScores()
    {
        (gm.totalScore, gm.extractedScore, gm.shotsFired, gm.enemiesKilled) = (123456, 4000, 1500, 42);
        // Saved totals are shown with thousands separators; each board row shows an empty rank
        // text, the stored name and the score.
        gm.highScores[0] = new highScore { name = "2024-03-01", score = 2500 };
        gm.highScores[1] = new highScore { name = "2024-02-01", score = 1200 };
        gm.SaveScores();
        NewRun();
        var menu = Make("scores", typeof(RectTransform), typeof(scoreMenu)).GetComponent<scoreMenu>();
        var go = menu.gameObject;
        (menu.totalValue, menu.extractedValue, menu.shotsValue, menu.enemiesValue) = (Label(go, "total"), Label(go, "extracted"), Label(go, "shots"), Label(go, "enemies"));
        menu.scoreBoard = Ui(go, "board");
        // Two rows of three labels give the board one row per saved high score.
        for (int i = 0; i < 2; i++)
        {
            var row = Ui(menu.scoreBoard, "row");
            Label(row, "rank");
            Label(row, "date");
            Label(row, "score");
        }
        Frames(1);

        Assert.Equal(new[] { "123,456", "4,000", "1,500", "42" }, new[] { menu.totalValue, menu.extractedValue, menu.shotsValue, menu.enemiesValue }.Select(Shown));
        Assert.Equal(new[] { "", "2024-03-01", "2,500", "", "2024-02-01", "1,200" }, Texts(menu.scoreBoard));
    }

    [Fact]
    public void PlayShowsTheLoadingScreenWhichLoadsTheLevelWithAGrowingBar()
    {
        GameObject level = null;
        // Loading LevelGenerated creates the level object, so level stays null until the load is
        // done.
        Host.AddScene("LevelGenerated", () => level = new GameObject("level"));
        var menu = Make("mainMenu", typeof(RectTransform));
        var play = ButtonTo(menu, "play").gameObject.AddComponent<buttons>();
        var screen = Make("loadingScreen", typeof(RectTransform), typeof(loadingScreen)).GetComponent<loadingScreen>();
        (screen.loadingBar, screen.logo) = (Ui(screen.gameObject, "bar"), Ui(screen.gameObject, "logo", typeof(Image)));
        (play.showObject, play.hideObject) = (screen.gameObject, menu);
        Frames(1);
        Assert.False(screen.gameObject.activeSelf);

        // The play button shows the loading screen and hides the menu; the loop samples bar width
        // and logo alpha each frame, for at most 20 frames, until the level exists.
        play.GetComponent<Button>().onClick.Invoke();
        var bar = screen.loadingBar.GetComponent<RectTransform>();
        var logo = screen.logo.GetComponent<Image>();
        var widths = new List<float>();
        var alphas = new List<float>();
        for (int frame = 0; frame < 20 && level == null; frame++)
        {
            Frames(1);
            // The bar is tested before each sample because a destroyed object reads as false.
            if (bar) (widths, alphas) = (widths.Append(bar.sizeDelta.x).ToList(), alphas.Append(logo.color.a).ToList());
        }

        Assert.True(widths.Count > 2);
        // Each sampled width and alpha must exceed the one before, so both grow on every frame of
        // the load; the main menu is gone once the level has loaded.
        Assert.All(widths.Zip(widths.Skip(1)), pair => Assert.True(pair.Second > pair.First));
        Assert.All(alphas.Zip(alphas.Skip(1)), pair => Assert.True(pair.Second > pair.First));
        Assert.NotNull(level);
        Assert.True(menu == null);
    }
}
