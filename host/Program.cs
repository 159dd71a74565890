using System;

/// <summary>
/// The start: dotnet run --project host [-- --data DIR --graph FILE --rank-url URL
/// --moregames-url URL --seed N], then typed commands, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost(Settings.Parse(args));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line)) break;
        }
        return 0;
    }
}
