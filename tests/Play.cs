using System;
using System.IO;
using UnityEngine;

/// <summary>
/// One run of the game through the host, as its typed commands drive it, with its own saved-data
/// folder and the output kept.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Log = new StringWriter();
    public readonly Settings Settings;
    public GameHost Host;

    public Play(string graph = null, string rankUrl = "http://127.0.0.1:9/", string moreGames = "", int seed = 1)
    {
        Directory.CreateDirectory(Dir);
        Settings = new Settings { DataDir = Dir, GraphFile = graph, RankUrl = rankUrl, MoreGamesUrl = moreGames, Seed = seed };
        Start();
    }

    /// <summary>Starts the program again on the same saved data.</summary>
    public Play Start()
    {
        Engine.Output = Log;
        Host = new GameHost(Settings);
        return this;
    }

    public Play Run(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
        return this;
    }

    /// <summary>Past the splash, and past the first play's tutorial unless asked for it.</summary>
    public Play ToMain(bool firstPlay = false)
    {
        if (!firstPlay) PlayerPrefs.SetInt("NumPlay", 1);
        return Run("wait 3.1");
    }

    public string Screen { get { return GameHost.Show(); } }

    /// <summary>Changes the saved profile, as an earlier run would have left it.</summary>
    public Play Profile(Action<PlayerProfile> change)
    {
        change(SaveManager.MyProfile);
        SaveManager.SaveProfile();
        return this;
    }

    /// <summary>A Facebook graph file for the sign-in stand-in.</summary>
    public static string GraphFile(string json)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, json);
        return file;
    }

    /// <summary>From the loading screen through the shop into a round that is running.</summary>
    public Play StartRound()
    {
        return ToMain().Run("click PlayFromLoading", "wait 1", "click Ready", "wait 1", "click PlayFromShop", "wait 4.5");
    }

    public string Saved(string file) { return File.ReadAllText(Path.Combine(Dir, file)); }

    public void Dispose()
    {
        Engine.Output = Console.Out;
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}

/// <summary>Board helpers: tiles by column and row as the host's tap command counts them.</summary>
public static class Board
{
    public static ColorHexagon Hex(int column, int row)
    {
        GameObject tile = GameHost.Tile(column, row);
        return tile == null ? null : tile.GetComponent<ColorHexagon>();
    }

    public static string Sprite(int column, int row)
    {
        return GameHost.Tile(column, row).transform.Find("Sprite").GetComponent<UISprite>().spriteName;
    }

    /// <summary>
    /// Recolours the board with colours 3-5 so that no two neighbours share a colour, then gives
    /// the listed tiles colour 1, through the game's own ChangeToNormalItem.
    /// </summary>
    public static void Paint(params (int column, int row)[] ones)
    {
        for (int c = 0; c < Scenes.Columns; c++)
        {
            for (int r = 0; r < Scenes.Rows; r++) Set(c + 1, r + 1, (c + 2 * (r - (c + (c & 1)) / 2) % 3 + 3) % 3 + 3);
        }
        Group(1, ones);
    }

    public static void Group(int colour, params (int column, int row)[] tiles)
    {
        foreach (var (column, row) in tiles) Set(column, row, colour);
    }

    public static void Set(int column, int row, int colour)
    {
        ColorHexagon hex = Hex(column, row);
        hex.blockType = BlockType.None;
        hex.ChangeToNormalItem(colour);
    }
}
