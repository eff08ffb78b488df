/*
 * Drives the game from text. Start wipes every object, registers Loader, Menu and Game as the
 * builders of scenes 0, 1 and 2, requests scene 0 and runs three frames; Main then passes each
 * input line to Run until input ends or Application.quit is set. The builders make objects in code
 * and fill script fields by reflection through Set before any frame runs those scripts. Run turns
 * a command into pointer state, a click, a slider change or a printout, then advances frames at 60
 * a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does the engine's part. Builds what the three scene files would hold, sets the inspector's
// fields and listeners, and runs frames while it reads commands from standard input.
public static class Program
{
    public static void Main()
    {
        Start();
        string l;
        while (!Application.quit && (l = Console.ReadLine()) != null)
            Run(l);
    }

    public static void Start()
    {
        // The list is copied first because Destroy removes each object from GameObject.all; kept
        // objects go too, so a second Start, as one test does, rebuilds everything while the
        // PlayerPrefs file keeps its data.
        foreach (GameObject g in GameObject.all.ToArray())
            UnityEngine.Object.Destroy(g);
        Input.mousePosition = new Vector3(0, 0);
        Input.down = false;
        SceneManager.builders = new Action[] { Loader, Menu, Game };
        SceneManager.LoadScene(0);
        // LoadScene only records the index: the first frame builds scene 0 at its end, and the
        // next two run its new scripts.
        Frames(3);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame();
    }

    // Sets a field or property as the inspector would, private ones too.
    static void Set(object o, params object[] kv)
    {
        // kv holds pairs of name and value; an odd count, or a name that is neither field nor
        // property, throws.
        for (int i = 0; i < kv.Length; i += 2)
        {
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            string n = (string)kv[i];
            if (o.GetType().GetField(n, F) is FieldInfo f) f.SetValue(o, kv[i + 1]);
            else o.GetType().GetProperty(n, F).SetValue(o, kv[i + 1]);
        }
    }

    static Sound Snd(string n, bool music)
    {
        var s = new Sound { clip = new AudioClip(n) };
        Set(s, "name", n, "music", music, "loop", music, "volume", 1f, "pitch", 1f);
        return s;
    }

    static T Add<T>(GameObject g, params object[] kv) where T : Component, new()
    {
        T t = g.AddComponent<T>();
        Set(t, kv);
        return t;
    }

    // A button whose listener a(its object) gives; every button also plays the click.
    static void Btn(string n, GameObject parent, Func<GameObject, Action> a)
    {
        var g = new GameObject(n, parent.transform);
        var b = g.AddComponent<Button>();
        // a runs once the Button exists, so Back and Forward can fetch it through g; a's listener
        // is called before PlayClick.
        b.onClick = a(g) + g.AddComponent<ButtonClick>().PlayClick;
    }

    static void Loader()
    {
        var am = Add<AudioManager>(new GameObject("Audio Manager"), "sounds", new[] { Snd("Music", true), Snd("ClickEff", false), Snd("Drop Start", false) });
        am.gameObject.AddComponent<DontDestoryLoad>();
        var c = new GameObject("Settings Canvas");
        var ss = c.AddComponent<SettingScript>();
        c.AddComponent<DontDestory>();
        ss.board = new GameObject("Panel", c.transform);
        ss.board.SetActive(false);
        foreach (string n in new[] { "Music", "Effects" })
        {
            var s = new GameObject(n, ss.board.transform).AddComponent<Slider>();
            s.value = 1;
            // music is true only on the slider named Music.
            s.onValueChanged = Add<VolumeAjuster>(s.gameObject, "audioManager", am, "music", n == "Music", "slider", s).AlterAudio;
        }
        Btn("Settings", c, g => ss.Settings);
    }

    static void Menu()
    {
        var c = new GameObject("Canvas");
        var le = c.AddComponent<LoadExit>();
        new GameObject("Title", c.transform).AddComponent<TextScrawlScript>().canvas = c.AddComponent<Canvas>();
        Btn("Play", c, g => () => le.Load(2));
        Btn("Quit", c, g => le.Quit);
    }

    static void Game()
    {
        var lg = new GameObject("Logic Grid") { tag = "Logic" };
        var grid = lg.AddComponent<Grid>();
        // With no cellGap, Board's pitch is 1: a world x lies in column FloorToInt(x), so -1.49 is
        // column -2.
        grid.cellSize = new Vector3(1, 1);
        // A prefab is never live: no frame ticks it, and Find and Named skip it.
        var logic = Add<LogicScript>(lg, "maxlength", 1f, "pivot", new GameObject("Pivot") { prefab = true });
        var line = new GameObject("Line", logic.pivot.transform);
        line.AddComponent<SpriteRenderer>().sprite = new Sprite("Line");
        line.AddComponent<LineScript>().arrow = new Sprite("Arrow");
        new GameObject("Spot", logic.pivot.transform).AddComponent<SpriteRenderer>();

        var piece = new GameObject("Piece") { prefab = true };
        var r = piece.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite("Black");
        piece.AddComponent<ButtonScript>().target = r;
        new GameObject("Shade", piece.transform).AddComponent<SpriteRenderer>();
        Add<SpawnerScript>(new GameObject("Spawner"), "grid", grid, "pieceGM", piece, "White", new Sprite("White"));

        var c = new GameObject("Canvas");
        var le = c.AddComponent<LoadExit>();
        Btn("Back", c, g => Add<BackTurn>(g, "button", g.GetComponent<Button>(), "logic", logic).Back);
        Btn("Forward", c, g => Add<ForwardTurn>(g, "button", g.GetComponent<Button>(), "logic", logic).Forward);
        var pr = new GameObject("Prompt", c.transform);
        Add<KillifUnneeded>(pr, "logic", logic);
        var panel = new GameObject("Panel", pr.transform);
        panel.SetActive(false);
        Btn("Yes", panel, g => Add<ReloadScript>(g, "logic", logic).YESClicked);
        Btn("No", panel, g => Add<ReloadScript>(g, "logic", logic).NOClicked);
        Btn("Restart", c, g => le.Reload);
        Btn("Menu", c, g => () => le.Load(1));
    }

    static GameObject Named(string n)
    {
        // Inactive objects match, so show can report them; the newest match wins.
        return GameObject.all.LastOrDefault(g => g.name == n && !g.prefab);
    }

    // One typed command; show and board run no frame, wait its time, the others a few frames.
    public static void Run(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        int frames = 10;
        bool pointer = w[0] is "press" or "drag" or "release" or "move";
        if (pointer && w[0] != "release")
            Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]));
        if (pointer)
            Input.down = w[0] is "press" or "drag";
        // The name is every word after the verb, less a slide's value: "slide Music 0.3" names
        // Music.
        GameObject g = w.Length > 1 ? Named(string.Join(" ", w[1..(w[0] == "slide" ? ^1 : ^0)])) : null;
        // wait 1.1 runs 1.1 × 60, rounded, = 66 frames.
        if (w[0] == "wait")
            frames = (int)Math.Round(float.Parse(w[1]) * 60);
        else if (w[0] == "click" && g?.GetComponent<Button>() is Button b && b.interactable && g.Live)
            b.onClick();
        else if (w[0] == "slide" && g?.GetComponent<Slider>() is Slider s && g.Live)
        {
            // This Slider fires no event itself, so the listener is called here.
            s.value = float.Parse(w[^1]);
            s.onValueChanged();
        }
        else if (w[0] == "show" && g != null)
            Console.WriteLine($"{g.name} at {g.transform.position.x:0.##} {g.transform.position.y:0.##} {(g.Live ? "active" : "inactive")}");
        else if (w[0] == "board")
            ShowBoard();
        else if (!pointer)
            Console.WriteLine("cannot: " + command);
        // A refused command still runs 10 frames; show and board run none, so reading never moves
        // the game on.
        Frames(w[0] is "show" or "board" ? 0 : frames);
    }

    static void ShowBoard()
    {
        LogicScript logic = GameObject.Find("Logic Grid")?.GetComponent<LogicScript>();
        if (logic == null)
        {
            Console.WriteLine("no board");
            return;
        }
        // Each piece maps its cell to its tag plus the letter of "nhsd" at current - 1: tag 9 with
        // current 1 gives "9n".
        var cells = Enumerable.Range(1, 16).Where(t => logic.board.Piece(t) != null)
            .ToDictionary(t => logic.board.Cell(t), t => t + "nhsd".Substring(logic.board.Piece(t).GetComponent<ButtonScript>().current - 1, 1));
        // Rows 3 down to -4 and columns -2 to 1, each cell padded to width 3, empty ones shown as
        // a dot.
        for (int y = 3; y >= -4; y--)
            Console.WriteLine(string.Join(" ", Enumerable.Range(-2, 4).Select(x => cells.GetValueOrDefault(new Vector3Int(x, y), ".").PadLeft(3))));
        Console.WriteLine((logic.turn ? "black" : "white") + " to move");
        LineScript line = GameObject.FindGameObjectWithTag("Selecter")?.transform.GetChild(0).GetComponent<LineScript>();
        if (line != null)
            Console.WriteLine($"arrow {line.angle.z + 0:0.#} {line.length:0.##}");
    }
}
