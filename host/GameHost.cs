/*
 * Drives the game from typed commands. Settings.Parse turns option pairs into settings. The
 * GameHost constructor then resets the engine, points save data at the data directory, registers
 * the Splash and Main builders and loads Splash. Execute maps each command either to a run of
 * fixed 0.02 s frames or to one input event followed by one frame, so the game sees each press,
 * tap, key or click within a single frame. Targets are found by walking the active hierarchy
 * depth-first in child order, and board tiles by their distance to row anchors; Show prints the
 * visible screen as text from the same walk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Facebook;
using UnityEngine;

/// <summary>The host's settings, from the command line.</summary>
public class Settings
{
    /// <summary>
    /// Relative or absolute; the constructor resolves it to a full path and creates the directory
    /// before any scene is registered.
    /// </summary>
    public string DataDir = "save";
    public string GraphFile;
    /// <summary>
    /// Handed by Scenes.BuildMain to the FacebookManager's URL.
    /// </summary>
    public string RankUrl = "http://127.0.0.1:5080/";
    public string MoreGamesUrl = "";
    /// <summary>
    /// Null leaves UnityEngine.Random unseeded; when set, the constructor seeds it before any scene
    /// is loaded.
    /// </summary>
    public int? Seed;

    public static Settings Parse(string[] args)
    {
        var s = new Settings();
        // Options are read as name/value pairs, so i steps by two and a last name without a value
        // is never looked at. Example: {"--seed", "7", "--data", "tmp"} sets Seed 7 and DataDir
        // tmp.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--data": s.DataDir = value; break;
                case "--graph": s.GraphFile = value; break;
                case "--rank-url": s.RankUrl = value; break;
                case "--moregames-url": s.MoreGamesUrl = value; break;
                // int.Parse throws on a non-integer value, so the host stops before the engine
                // starts.
                case "--seed": s.Seed = int.Parse(value); break;
                // Any name outside these five throws, including a value read as a name after an
                // option whose value was left out.
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        return s;
    }
}

/// <summary>
/// Plays the engine's part: registers the scenes, loads Splash, runs frames of 1/50 s and feeds
/// the typed commands to the game as input for one frame each.
/// </summary>
public class GameHost
{
    public const float FrameTime = 0.02f;

    public GameHost(Settings settings)
    {
        // Reset comes first so the host starts from an empty engine; the data path and seed are
        // set before any scene is registered or loaded.
        Engine.Reset();
        Application.persistentDataPath = Path.GetFullPath(settings.DataDir);
        Directory.CreateDirectory(Application.persistentDataPath);
        FB.GraphFile = settings.GraphFile;
        if (settings.Seed.HasValue) UnityEngine.Random.seed = settings.Seed.Value;
        Engine.RegisterScene("Splash", Scenes.BuildSplash);
        // The lambda defers building Main until the engine loads it, capturing settings for the
        // rank and more-games URLs.
        Engine.RegisterScene("Main", () => Scenes.BuildMain(settings));
        Engine.LoadScene("Splash");
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    /// <summary>Runs one command; false when it was quit or the game has quit.</summary>
    public bool Execute(string line)
    {
        // Splitting drops empty words, so extra spacing is harmless; a blank line or one starting
        // with # runs no frame.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return !Quit;
        switch (words[0])
        {
            case "wait":
                // Invariant culture, so "0.5" parses the same on any locale.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "press":
                // Presses the screen centre, then runs the one frame in which the game sees the
                // press.
                Input.Press(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                Frame();
                break;
            case "tap":
                // tap COLUMN ROW, both 1-based as on screen; TapAt reports when no tile stands
                // there.
                TapAt(Tile(int.Parse(words[1]), int.Parse(words[2])));
                break;
            case "item":
                TapAt(ItemSlot(int.Parse(words[1])));
                break;
            case "click":
                // The remaining words are rejoined, so a name containing spaces, or NAME#N,
                // survives the split.
                Click(string.Join(" ", words.Skip(1)));
                break;
            case "key":
                // The word must be a KeyCode member name with its exact case, or Enum.Parse
                // throws.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Frame();
                break;
            case "slide":
                // slide NAME VALUE passes VALUE to the first active object of that name's
                // UISlider.Drag, then runs a frame.
                Find(words[1]).GetComponent<UISlider>().Drag(float.Parse(words[2], CultureInfo.InvariantCulture));
                Frame();
                break;
            case "show":
                Engine.Output.Write(Show());
                break;
            case "quit":
                // quit ends the loop at once without running a frame.
                return false;
            default:
                Engine.Output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !Quit;
    }

    public void Wait(float seconds)
    {
        // Rounds to whole frames: 1.5 s gives 75 frames of 0.02 s. The loop stops early once the
        // game asks to quit.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Quit; i++) Frame();
    }

    void Frame()
    {
        // Once quit is requested no frame runs, which also ends waits and input commands quietly.
        if (!Quit) Engine.Frame(FrameTime);
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        // Converts the object's world position to screen coordinates, the form Input.Tap and
        // Input.Press take.
        return new Camera().WorldToScreenPoint(go.transform.position);
    }

    void TapAt(GameObject target)
    {
        if (target == null)
        {
            Engine.Output.WriteLine("nothing there");
            return;
        }
        Input.Tap(ScreenPoint(target));
        Frame();
    }

    /// <summary>
    /// The tile drawn at column, row (1-based, row 1 at the top) of the board on screen: of the
    /// tiles standing nearest that row's anchor, the closest.
    /// </summary>
    public static GameObject Tile(int column, int row)
    {
        // Board takes a 0-based column and returns null when that column or the whole board is
        // missing.
        ColorHexagon[] board = Board(column - 1);
        if (board == null) return null;
        // A tile counts for a row only if its nearest anchor is that row; if several do, the
        // closest wins. Tiles with no parent are skipped because Distance looks up anchors through
        // the parent.
        return board.Where(t => t != null && t.transform.parent != null && RowOf(t, column) == row)
            .OrderBy(t => Distance(t, column, row)).Select(t => t.gameObject).FirstOrDefault();
    }

    static int RowOf(ColorHexagon tile, int column)
    {
        // Tries rows 1 to Rows and keeps the nearest; OrderBy is stable, so an exact tie goes to
        // the lower row number.
        return Enumerable.Range(1, Scenes.Rows).OrderBy(r => Distance(tile, column, r)).First();
    }

    /// <summary>How far the tile stands from the row's anchor: the column's SpriteN, or where the scene put the tutorial's tiles.</summary>
    static float Distance(ColorHexagon tile, int column, int row)
    {
        // Game columns have Sprite1 to Sprite6 children at their anchors, but tutorial columns
        // have none, so the computed Scenes.Anchor is used there. The squared length is enough
        // because only the ordering matters.
        Transform anchor = tile.transform.parent.Find("Sprite" + row);
        return (tile.transform.localPosition - (anchor != null ? anchor.localPosition : Scenes.Anchor(column - 1, row - 1))).sqrMagnitude;
    }

    static ColorHexagon[] Board(int column)
    {
        // Find sees only active objects, so the tutorial board is read only while its grid window
        // is active.
        GameObject tutorial = Find("TutorialGridWindow");
        if (tutorial != null && TutorialColumnManager.instance != null)
        {
            TutorialColumnScript[] columns = TutorialColumnManager.instance.tutorialColumns;
            // An out-of-range column gives null rather than throwing.
            return column >= 0 && column < columns.Length ? columns[column].ColorHexagonsList : null;
        }
        ColumnScript[] game = GameColumns();
        if (game == null || column < 0 || column >= game.Length || game[column] == null || game[column].ColorHexagonsList == null) return null;
        // Copied to an array, a snapshot of the column's list at this moment.
        return game[column].ColorHexagonsList.ToArray();
    }

    static ColumnScript[] GameColumns()
    {
        // Null while the manager is missing or its object is inactive, so a hidden game board is
        // not read.
        return ColumnManager.instance == null || !ColumnManager.instance.gameObject.activeInHierarchy ? null : ColumnManager.instance.gameColumns;
    }

    static GameObject ItemSlot(int slot)
    {
        GameObject[] roots = GUIManager.instance.inGameClass.itemRootInGame;
        // Slots are 1-based over itemRootInGame; a slot with no ItemObject beneath it also yields
        // null.
        if (slot < 1 || slot > roots.Length) return null;
        ItemObject item = roots[slot - 1].GetComponentInChildren<ItemObject>();
        return item == null ? null : item.gameObject;
    }

    /// <summary>Clicks the active object of that name ("NAME#2" the second) as NGUI would.</summary>
    void Click(string spec)
    {
        // NAME#N picks the N-th active match; without a #, the first.
        string[] parts = spec.Split('#');
        GameObject target = Find(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
        if (target == null)
        {
            Engine.Output.WriteLine("no active " + spec);
            return;
        }
        // The press is registered even on a disabled button; OnClick goes only to targets without
        // a UIButton or with an enabled one.
        Input.Press(ScreenPoint(target));
        UIButton button = target.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) Engine.Output.WriteLine(spec + " is disabled");
        else target.SendMessage("OnClick");
        // One frame always follows, so the click's effects run before the next command.
        Frame();
    }

    /// <summary>The n-th active object of that name in the scene, in hierarchy order.</summary>
    public static GameObject Find(string name, int n = 1)
    {
        // Active yields depth-first in sibling order, which decides which match counts as first,
        // second and so on.
        return Active().Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
    }

    static IEnumerable<GameObject> Active(bool onScreen = false)
    {
        // Roots are pushed in reverse so the first root pops first; children are pushed the same
        // way, giving a pre-order walk in sibling order.
        var stack = new Stack<GameObject>(Engine.Roots.Where(r => r.activeInHierarchy).Reverse());
        while (stack.Count > 0)
        {
            GameObject go = stack.Pop();
            // With onScreen, an off-screen window is skipped before its children are pushed, so
            // its whole subtree is left out.
            if (onScreen && Windows.Contains(go.name) && !IsWindowOnScreen(go)) continue;
            yield return go;
            foreach (Transform child in go.transform.Cast<Transform>().Reverse())
            {
                // Checking activeSelf is enough: every popped object is already active in the
                // hierarchy, so its active children are too.
                if (child.gameObject.activeSelf) stack.Push(child.gameObject);
            }
        }
    }

    // ---- the screen ----

    static readonly string[] Windows =
    {
        "SplashWindow", "LoadingWindow", "TopWindow", "RankWindow", "SettingWindow", "ConfigWindow", "ShopWindow",
        "GridWindow", "GameWindow", "PauseWindow", "ResultWindow", "TutorialRankWindow", "TutorialShopWindow",
        "TutorialMainWindow", "TutorialGridWindow", "TutorialResultWindow"
    };

    /// <summary>What the screen shows, as text: the renderer's stand-in.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        // A single walk of the visible hierarchy feeds every section below, so each lists only
        // what sits under on-screen windows.
        List<GameObject> active = Active(true).ToList();
        // The state line is left out until both managers exist, for example on the splash screen.
        if (GUIManager.instance != null && GameManager.instance != null)
            s.AppendLine("state: GUI " + GUIManager.instance.guiState + ", game " + GameManager.instance.gameState);
        s.AppendLine("windows: " + string.Join(", ", active.Where(IsWindowOnScreen).Select(g => g.name)));
        // A button is marked (disabled) when its UIButton is off and, if it has a UIToggle,
        // [muted] or [on].
        s.AppendLine("buttons: " + string.Join(", ", active.Where(g => g.GetComponent<UIButton>() != null)
            .Select(g => g.name + (g.GetComponent<UIButton>().isEnabled ? "" : " (disabled)") + Toggle(g))));
        List<UISlider> sliders = active.Select(g => g.GetComponent<UISlider>()).Where(x => x != null).ToList();
        // Values have two decimals, so 0.5 prints as 0.50.
        if (sliders.Count > 0)
            s.AppendLine("sliders: " + string.Join(", ", sliders.Select(x => x.name + " " + x.value.ToString("0.00", CultureInfo.InvariantCulture))));
        // The board's tiles and anchors are drawn below, as the board.
        s.AppendLine("sprites: " + string.Join(", ", active.Where(g => !OnBoard(g.transform))
            .Select(g => g.GetComponent<UISprite>()).Where(Drawn).Select(x => (x.transform.parent != null ? x.transform.parent.name + "/" : "") + x.name + " " + x.spriteName
            + (x.GetComponent<UISpriteAnimation>() != null && x.GetComponent<UISpriteAnimation>().enabled ? " (animating)" : ""))));
        s.AppendLine("labels:");
        // Hidden widgets and empty texts are left out; the parent's name tells apart labels that
        // share a name, such as the several Score labels.
        foreach (UILabel label in active.Select(g => g.GetComponent<UILabel>()).Where(l => Drawn(l) && l.text != ""))
        {
            s.AppendLine("  " + label.transform.parent.name + "/" + label.name + ": " + label.text);
        }
        foreach (UIGrid grid in active.Select(g => g.GetComponent<UIGrid>()).Where(g => g != null && g.transform.childCount > 0))
        {
            // Only the active rows of each non-empty grid are listed, each formatted by Row.
            s.AppendLine(grid.name + ": " + string.Join(", ", grid.transform.Cast<Transform>().Where(r => r.gameObject.activeSelf).Select(Row)));
        }
        string board = BoardText();
        // BoardText is null when no board can be read, and the section is then omitted.
        if (board != null) s.Append("board:\n" + board);
        // The first active camera carrying an AudioSource; in Main that is AudioCamera with its
        // four sources.
        Camera audio = active.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.GetComponent<AudioSource>() != null);
        if (audio != null)
        {
            // Each source shows its clip name, with (loop) when looping, or - when silent,
            // followed by its volume.
            s.AppendLine("audio: " + string.Join("; ", audio.GetComponents<AudioSource>().Select(a =>
                (a.isPlaying ? a.clip.name + (a.loop ? " (loop)" : "") : "-") + " vol " + a.volume.ToString("0.00", CultureInfo.InvariantCulture))));
        }
        return s.ToString();
    }

    /// <summary>A widget that is enabled and not faded out.</summary>
    static bool Drawn(UIWidget widget)
    {
        // Null-safe, so GetComponent results can be passed straight in.
        return widget != null && widget.enabled && widget.alpha > 0;
    }

    static bool IsWindowOnScreen(GameObject go)
    {
        if (!Windows.Contains(go.name)) return false;
        // SettingWindow rests at x -720 while closed, which the position test would count as on
        // screen, so the settings overlay's activity decides instead.
        if (go.name == "SettingWindow") return GUIManager.instance.settingClass.opacitySetting.activeInHierarchy;
        // Any other window counts as off screen once moved to x 10000 or beyond.
        return go.transform.localPosition.x < 10000;
    }

    static string Toggle(GameObject button)
    {
        UIToggle toggle = button.GetComponent<UIToggle>();
        // A toggle whose value is true reads as muted, false as on.
        return toggle == null ? "" : toggle.value ? " [muted]" : " [on]";
    }

    static string Row(Transform row)
    {
        var player = row.GetComponent<PlayerInRank>();
        // Rank rows show the medal only when it is enabled and named; the template's medal starts
        // with an empty sprite name.
        if (player != null) return row.name + (player.medal.enabled && player.medal.spriteName != "" ? " [" + player.medal.spriteName + "]" : "");
        var block = row.GetComponent<ItemBlock>();
        // Shop rows show the item name, marked [locked] while its lock overlay is active.
        if (block != null) return block.lblName.text + (block.lockItem.activeSelf ? " [locked]" : "");
        return row.name;
    }

    static bool OnBoard(Transform t)
    {
        // Climbs parents until a column script is found or the root is passed, so every tile and
        // anchor under a column is kept out of the sprite list.
        return t != null && (t.GetComponent<ColumnScript>() != null || t.GetComponent<TutorialColumnScript>() != null || OnBoard(t.parent));
    }

    static string BoardText()
    {
        // A missing first column means no board, and the section is omitted.
        if (Board(0) == null) return null;
        var s = new StringBuilder();
        for (int r = 1; r <= Scenes.Rows; r++)
        {
            s.Append(" ");
            for (int c = 1; c <= Scenes.Columns; c++)
            {
                // Each cell goes through Tile, so the text shows tiles by where they stand rather
                // than by list index.
                GameObject tile = Tile(c, r);
                string token = ".";
                if (tile != null && tile.activeInHierarchy)
                {
                    ColorHexagon hex = tile.GetComponent<ColorHexagon>();
                    // The token is the tile's colour sprite name. ! marks a failed tile, otherwise
                    // * a selected one, and ? is added while its shadow shows; a selected colour 3
                    // tile with its shadow reads 3*?.
                    token = tile.transform.Find("Sprite").GetComponent<UISprite>().spriteName;
                    if (tile.transform.Find("Fail").gameObject.activeSelf) token += "!";
                    else if (hex.isSelected) token += "*";
                    if (tile.transform.Find("Shadow").gameObject.activeSelf) token += "?";
                }
                // Padding to eight keeps the columns aligned for tokens of up to eight characters.
                s.Append(" " + token.PadRight(8));
            }
            // fever is appended to a row when any game column's anchor in that row shows the
            // fever-block sprite.
            if (GameColumns() != null && GameColumns().Any(c => c != null && c.transform.Find("Sprite" + r).GetComponent<UISprite>().spriteName == "fever-block")) s.Append(" fever");
            s.AppendLine();
        }
        return s.ToString();
    }
}
