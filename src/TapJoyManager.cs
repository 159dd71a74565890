using UnityEngine;

/// <summary>
/// Opens the Tapjoy offer wall.
/// </summary>
public class TapJoyManager : MonoBehaviour
{
    public static TapJoyManager instance;

    void Awake()
    {
        instance = this;
    }

    internal void ShowOffers()
    {
        TapjoyPlugin.ShowOffers();
    }
}
