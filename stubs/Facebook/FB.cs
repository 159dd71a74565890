// Stand-in for the Facebook SDK (FB, FBResult, HttpMethod). It signs in the user named in a graph
// file the host is given and answers the game's queries from that graph; the answers arrive on a
// later frame. With no graph file the login is cancelled; before login every query fails.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST }

    public class FBResult
    {
        public FBResult(string text, string error = null)
        {
            Text = text;
            Error = error;
        }

        public string Text { get; private set; }

        public string Error { get; private set; }
    }

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isGameShown);

    public delegate void FacebookDelegate(FBResult result);

    public static class FB
    {
        /// <summary>
        /// The graph: {"me":{"id","name","score"?},"friends":[{"id","name","score"?}]}. A score marks
        /// someone who has played.
        /// </summary>
        public static string GraphFile;

        static JsonObject graph;

        public static bool IsLoggedIn { get; private set; }

        public static string UserId { get; private set; }

        public static void Reset()
        {
            graph = null;
            IsLoggedIn = false;
            UserId = null;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Only onInitComplete is used; onHideUnity is never called and authResponse is
            // ignored, whereas the Facebook SDK calls onHideUnity when its own screens cover or
            // uncover the game.
            Engine.Post(() => onInitComplete());
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            if (GraphFile == null || !File.Exists(GraphFile))
            {
                Answer(callback, new FBResult("{\"is_logged_in\":false}"));
                return;
            }
            graph = JsonNode.Parse(File.ReadAllText(GraphFile)).AsObject();
            IsLoggedIn = true;
            UserId = (string)graph["me"]["id"];
            Answer(callback, new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}"));
        }

        public static void Logout()
        {
            IsLoggedIn = false;
            UserId = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
        {
            Answer(callback, Query(query.TrimStart('/'), method, formData ?? new Dictionary<string, string>()));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm form)
        {
            // The form is dropped here, so its fields never reach Query, whereas the Facebook SDK
            // sends a WWWForm with the request.
            API(query, method, callback);
        }

        public static void Feed(string linkCaption = "", string picture = "", string linkName = "", string link = "",
            string linkDescription = "", FacebookDelegate callback = null)
        {
            // Feed ignores every argument and posts to me/feed, which Query answers only with an
            // error, whereas the Facebook SDK opens its feed dialog.
            API("me/feed", HttpMethod.POST, callback);
        }

        static void Answer(FacebookDelegate callback, FBResult result)
        {
            if (callback != null) Engine.Post(() => callback(result));
        }

        static FBResult Query(string query, HttpMethod method, Dictionary<string, string> form)
        {
            if (!IsLoggedIn) return new FBResult("", "the user is not logged in");
            JsonObject me = graph["me"].AsObject();
            IEnumerable<JsonObject> friends = (graph["friends"] as JsonArray ?? new JsonArray()).Select(f => f.AsObject());
            if (query == "me?fields=name" && method == HttpMethod.GET)
                return Json(new { id = (string)me["id"], name = (string)me["name"] });
            if (query == "me/friends" && method == HttpMethod.GET)
                return Json(new { data = friends.Select(f => new { id = (string)f["id"], name = (string)f["name"] }), paging = new { next = (string)null, previous = (string)null } });
            if (query == "me/scores" && method == HttpMethod.POST && form.TryGetValue("score", out string score) && int.TryParse(score, out int value))
            {
                me["score"] = value;
                return Json(new { success = true });
            }
            if (query.EndsWith("/scores") && method == HttpMethod.GET)
            {
                string owner = query.Substring(0, query.Length - "/scores".Length);
                IEnumerable<JsonObject> people = owner == UserId || owner == "me" ? new[] { me } : new[] { me }.Concat(friends);
                return Json(new
                {
                    data = people.Where(p => p["score"] != null).Select(p => new
                    {
                        user = new { id = (string)p["id"], name = (string)p["name"] },
                        score = (int)p["score"],
                        application = new { name = "game", id = owner }
                    })
                });
            }
            return new FBResult("", "unknown query " + method + " " + query);
        }

        static FBResult Json(object value) { return new FBResult(JsonSerializer.Serialize(value)); }
    }
}
