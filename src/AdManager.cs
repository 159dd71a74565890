using UnityEngine;

/// <summary>
/// Hands the game's ad requests on to the DirectTap ad code.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    void Awake()
    {
        instance = this;
    }

    internal void InitAd()
    {
        DirectTap.instance.ShowBanner();
    }

    internal void ShowFullScreenAndroid()
    {
        DirectTap.instance.ShowFullScreen(false);
    }

    internal void ShowFinishAndroid()
    {
        DirectTap.instance.ShowFinishScreen(false);
    }

    internal void MakeBannerAndroidVisible(bool visible)
    {
        DirectTapPluginAndroid.Banner.MakeVisible(visible);
    }
}
