/*
 * Downloads a list of other games from url at Start and hands the Android entries to
 * GUIManager.LoadMoreGame. The response is read as XML: each child of every result element becomes
 * a Game built from its id, name, icon_url and platform link fields, and an entry whose name
 * equals ApplicationName is left out. On a download error only a log line is written, and the
 * lists are left as they were.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;


/// <summary>
/// Manager quảng bá game
/// </summary>
public class MoregameManager : MonoBehaviour
{
    public static MoregameManager instance = null;

    XmlDocument xmlDoc;
    public List<Game> lstIOS;
    public List<Game> lstAndroid;

    public string url;

    private string ApplicationName = "Beezle";

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        xmlDoc = new XmlDocument();
        // With no resolver, LoadXml fetches no external DTDs or entities named in the downloaded
        // text.
        xmlDoc.XmlResolver = null;
        lstIOS = new List<Game>();
        lstAndroid = new List<Game>();
        LoadMoreGame();
    }

    internal void LoadMoreGame()
    {
            StartCoroutine(LoadConfig());
    }

    public IEnumerator LoadConfig()
    {

        var www = new WWW(url);
        // Yielding the WWW object suspends the coroutine until the download finishes or fails.
        yield return www;
        if (www.error != null)
        {
            Debug.Log("ERROR: " + www.error);
        }
        else
        {
            // If the text is not well-formed XML, LoadXml throws and the rest of this coroutine
            // does not run.
            xmlDoc.LoadXml(www.text);
            GetGameAndroid();
            GUIManager.instance.LoadMoreGame(lstAndroid);
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Same walk as GetGameAndroid, except the link is read from ios_url; the list is cleared first
    /// so that repeated loads do not duplicate entries.
    /// </summary>
    private void GetGameIOS()
    {
        lstIOS.Clear();
        XmlNodeList nodes = xmlDoc.GetElementsByTagName("result");
        foreach (XmlNode node in nodes)
        {
            XmlNodeList childs = node.ChildNodes;
            foreach (XmlNode child in childs)
            {
                Game game = new Game();
                XmlNodeList childNodes = child.ChildNodes;
                // Unknown fields are ignored, and a field that is missing leaves its property
                // null.
                foreach (XmlNode field in childNodes)
                {
                    switch (field.Name)
                    {
                        case "id":
                            game.Id = field.InnerText;
                            break;
                        case "name":
                            game.Name = field.InnerText;
                            break;
                        case "icon_url":
                            game.Icon_Url = field.InnerText;
                            break;
                        case "ios_url":
                            game.Access_Url = field.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                // The name match is exact and case-sensitive, so only an entry named exactly
                // ApplicationName is dropped.
                if (game.Name != ApplicationName)
                {
                    lstIOS.Add(game);
                }

            }
        }
    }

    private void GetGameAndroid()
    {
        lstAndroid.Clear();
        XmlNodeList nodes = xmlDoc.GetElementsByTagName("result");
        foreach (XmlNode node in nodes)
        {
            XmlNodeList childs = node.ChildNodes;
            foreach (XmlNode child in childs)
            {
                Game game = new Game();
                XmlNodeList childNodes = child.ChildNodes;
                foreach (XmlNode field in childNodes)
                {
                    switch (field.Name)
                    {
                        case "id":
                            game.Id = field.InnerText;
                            break;
                        case "name":
                            game.Name = field.InnerText;
                            break;
                        case "icon_url":
                            game.Icon_Url = field.InnerText;
                            break;
                        case "android_url":
                            game.Access_Url = field.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                if (game.Name != ApplicationName)
                {
                    lstAndroid.Add(game);
                }

            }
        }
    }
}


/// <summary>
/// Lớp mô tả Game
/// </summary>
public class Game
{
    public Game()
    {
    }

    /// <summary>
    /// Access_Url holds android_url or ios_url, depending on which parser built the entry.
    /// </summary>
    public string Id { get; set; }
    public string Name { get; set; }
    public string Icon_Url { get; set; }
    public string Access_Url { get; set; }
}
