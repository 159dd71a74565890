// Stand-in for the engine's platform services: Application, Screen, PlayerPrefs, Resources, WWW,
// textures, audio and the other small components the game declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }

    /// <summary>Runs as the game's target, an Android phone; paths come from the host.</summary>
    public static class Application
    {
        /// <summary>
        /// platform always gives Android and isEditor always gives false here, whatever the host
        /// runs on; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        /// <summary>
        /// This path is settable here so the host can move saved data; in Unity it is read-only and
        /// the platform chooses it.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");

        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>
        /// This only logs and raises QuitRequested for the host to see; Unity closes the player
        /// here.
        /// </summary>
        public static void Quit()
        {
            Engine.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// This only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("Application.OpenURL " + url); }

        public static void LoadLevel(string name) { Engine.RequestScene(name); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 720 by 1280 pixels and 320 dpi; Unity reports the real display.
        /// </summary>
        public static int width { get { return 720; } }

        public static int height { get { return 1280; } }

        public static float dpi { get { return 320f; } }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }

    /// <summary>Kept as "key=value" lines in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => p[1]);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value.ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads the Resources folder shipped beside the game; a path names a file without its extension.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        /// <summary>
        /// The type argument is ignored: any file found comes back as a TextAsset holding its text,
        /// whereas Unity returns an asset of the requested type or null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            return file == null ? null : new TextAsset { name = Path.GetFileName(full), text = File.ReadAllText(file) };
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public byte[] data;
    }

    public sealed class WWWForm { }

    /// <summary>
    /// Fetches file:// and http(s):// addresses for real. The request completes before the next
    /// frame; a failure sets error.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly byte[] content;

        public string url { get; private set; }

        public string error { get; private set; }

        public bool isDone { get { return true; } }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            try
            {
                if (url != null && url.StartsWith("file://"))
                {
                    content = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    foreach (DictionaryEntry h in headers ?? new Hashtable())
                    {
                        request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
                    }
                }
                HttpResponseMessage response = client.Send(request);
                content = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public byte[] bytes { get { return content ?? new byte[0]; } }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture { get { return new Texture2D { name = url, data = bytes }; } }

        public void Dispose() { }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>
    /// Plays nothing aloud; it keeps the clip, volume and play position the game sets, and stops at
    /// the end of a clip that does not loop.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public float time { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Pause() { isPlaying = false; }

        public void Stop() { isPlaying = false; time = 0; }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (clip != null && time >= clip.length)
            {
                if (loop) time -= clip.length;
                else Stop();
            }
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Animator : Behaviour { }
}
