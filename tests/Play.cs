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

    public string Saved(string file) { return File.ReadAllText(Path.Combine(Dir, file)); }

    public void Dispose()
    {
        Engine.Output = Console.Out;
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
