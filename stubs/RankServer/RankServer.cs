// Stand-in for the game's world-ranking server: an HTTP server on 127.0.0.1 that takes the JSON
// FacebookManager.POSTData sends, keeps each user's best score and answers the list, best first,
// as {"data":[{"user":{"id","name"},"score"}]}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class RankServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, (string name, int score)> best = new Dictionary<string, (string, int)>();

    public string Url { get; private set; }

    public RankServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        int status = 200;
        string body;
        try
        {
            string request = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            if (request.Length > 0) Record(JsonDocument.Parse(request).RootElement);
            body = List();
        }
        catch (Exception e)
        {
            status = 400;
            body = JsonSerializer.Serialize(new { error = e.Message });
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    void Record(JsonElement info)
    {
        string id = info.GetProperty("userid").GetString();
        string name = info.GetProperty("username").GetString();
        int score = info.GetProperty("score").GetInt32();
        lock (best)
        {
            if (!best.TryGetValue(id, out var old) || score > old.score) best[id] = (name, score);
            else best[id] = (name, old.score);
        }
    }

    string List()
    {
        lock (best)
        {
            return JsonSerializer.Serialize(new
            {
                data = best.OrderByDescending(p => p.Value.score).Select(p => new { user = new { id = p.Key, name = p.Value.name }, score = p.Value.score })
            });
        }
    }

    public void Dispose() { listener.Close(); }

    public static void Main(string[] args)
    {
        int port = args.Length == 2 && args[0] == "--port" ? int.Parse(args[1]) : 5080;
        using (var server = new RankServer(port))
        {
            Console.WriteLine("ranking server on " + server.Url + " (Ctrl+C ends it)");
            Task.Delay(-1).Wait();
        }
    }
}
