// Stand-ins for the Tapjoy offer wall, Google Analytics and the DankDriver install tracker: each
// prints what it was asked.
using UnityEngine;

public static class TapjoyPlugin
{
    public static void ShowOffers() { Debug.Log("Tapjoy: offer wall opened"); }
}

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title) { Debug.Log("GoogleAnalytics: screen " + title); }
}

public class DankDriver : MonoBehaviour
{
    public void StartTracking() { Debug.Log("DankDriver: tracking started"); }
}
