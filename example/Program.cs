// The example host. It plays the part Unity plays for the game: it holds the gameManager asset
// and the prefabs, builds the scenes "MainMenu" and "LevelGenerated" (Scenes.cs) the way the
// editor's scene files would, runs the frames and feeds the input device. It holds no game rule:
// everything the player sees comes from the game's scripts.
//
// Commands on standard input, one a line, until its end or "quit":
//   frames N            run N frames of 1/60 s
//   hold NAME           press input button NAME (Fire1 also sets its axis to 1)
//   release NAME        release it
//   axis NAME VALUE     set an input axis
//   mouse X Y           pointer position in screen pixels (it starts in the middle of the screen)
//   click NAME          click the active Button of the object named NAME (or labelled NAME)
//   set NAME VALUE      the value of the Slider or TMP_Dropdown on the active object NAME
//   show                every active text as "name: text" (and each slider's and dropdown's value),
//                       then every active object with enemyHP or playerHP: position and health
// A click or a set lands in a frame, as in the engine: one frame runs after it, and a click
// waits for a frame first, so a button shown by the last command has started.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        Scenes.gm = Scenes.Data(ScriptableObject.CreateInstance<gameManager>());
        Scenes.MakePrefabs();
        Host.AddScene("MainMenu", Scenes.MainMenu);
        Host.AddScene("LevelGenerated", Scenes.Level);
        Host.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));

        AsyncOperation load = SceneManager.LoadSceneAsync("MainMenu");
        while (!load.isDone) Host.Frame();
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "") continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(word[0].Length).Trim();
            try
            {
                Run(word, rest);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("  cannot read: " + line);
            }
        }
    }

    static void Run(string[] word, string rest)
    {
        switch (word[0])
        {
            case "frames":
                for (int i = int.Parse(word[1]); i > 0; i--) Host.Frame();
                break;
            case "hold":
            case "release":
                bool held = word[0] == "hold";
                Host.SetButton(word[1], held);
                if (word[1] == "Fire1") Host.SetAxis("Fire1", held ? 1f : 0f);
                break;
            case "axis":
                Host.SetAxis(word[1], float.Parse(word[2], inv));
                break;
            case "mouse":
                Host.SetMouse(new Vector3(float.Parse(word[1], inv), float.Parse(word[2], inv), 0f));
                break;
            case "click":
                Click(rest);
                break;
            case "set":
                Set(rest.Substring(0, rest.LastIndexOf(' ')).Trim(), word[word.Length - 1]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("  unknown command: " + word[0]);
                break;
        }
    }

    static void Click(string name)
    {
        var active = Scenes.Active().Where(g => g.GetComponent<Button>()).ToList();
        GameObject target = active.FirstOrDefault(g => g.name == name)
            ?? active.FirstOrDefault(g => g.GetComponentInChildren<TextMeshProUGUI>()?.text == name);
        if (target == null)
        {
            Console.WriteLine("  no active button " + name);
            return;
        }
        Host.Frame();
        target.GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    static void Set(string name, string value)
    {
        GameObject target = Scenes.Active().FirstOrDefault(g => g.name == name && (g.GetComponent<Slider>() || g.GetComponent<TMP_Dropdown>()));
        if (target == null)
        {
            Console.WriteLine("  no active slider or dropdown " + name);
            return;
        }
        if (target.GetComponent<Slider>()) target.GetComponent<Slider>().value = float.Parse(value, inv);
        else target.GetComponent<TMP_Dropdown>().value = int.Parse(value, inv);
        Host.Frame();
    }

    static void Show()
    {
        var active = Scenes.Active().ToList();
        foreach (var g in active)
        {
            // What would be drawn: texts that are not blank or fully faded, and the values of sliders and dropdowns.
            var text = g.GetComponent<TextMeshProUGUI>();
            if (text && text.text != "" && text.color.a > 0f) Console.WriteLine("  " + g.name + ": " + text.text.Trim().Replace("\n", " | "));
            if (g.GetComponent<Slider>()) Console.WriteLine("  " + g.name + ": " + g.GetComponent<Slider>().value.ToString(inv));
            if (g.GetComponent<TMP_Dropdown>()) Console.WriteLine("  " + g.name + ": " + g.GetComponent<TMP_Dropdown>().value);
        }
        foreach (var g in active)
        {
            var player = g.GetComponent<playerHP>();
            var enemy = g.GetComponent<enemyHP>();
            if (!player && !enemy) continue;
            Console.WriteLine(string.Format(inv, "  {0} at ({1:0.00}, {2:0.00}): health {3}/{4}", g.name, g.transform.position.x, g.transform.position.y,
                player ? player.getHP() : enemy.curHealth, player ? player.getMaxHP() : enemy.health));
        }
    }
}
