/*
 * Wraps the Android ad bridge DirectTapPluginAndroid in one scene component. Awake publishes the
 * instance and subscribes logging handlers to the bridge's static events. Start, on an Android
 * device only, launches the SDK with the application code, orientation and test flag. Each Show
 * method builds a new bridge object for its ad format and configures it before calling Show. The
 * MakeVisible, ChangePosition, Dismiss and Refresh methods call the bridge's static members and
 * flip per-format flags so that repeated calls alternate. An ad received after GetAdsIcon is
 * cached until OnInteract taps it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DirectTap : MonoBehaviour
{
    /// <summary>
    /// Set to the last component that ran Awake; other scripts reach the public methods through it.
    /// </summary>
    public static DirectTap instance;
    bool testMode = false;

    /// <summary>
    /// Each visibility flag is the value the next MakeVisible call sends, and it is inverted after
    /// sending, so the first call sends false and later calls alternate.
    /// </summary>
    bool iconVisible = false;
    bool bannerVisible = false;
    bool largeBannerVisible = false;
    bool landscapeBannerVisible = false;
    DirectTapPluginAndroid.DirectTapAd directTapAd = null;

    bool IsReceiveAds = true;
    string applicationCode = "YOUR_DIRECTTAP_APPLICATION_CODE";
    int orientation = 2;
    /// <summary>
    /// Each position flag chooses which of two positions the next ChangePosition call sends, and it
    /// flips after every call.
    /// </summary>
    bool iconPosition = true;
    bool bannerPosition = true;
    bool largeBannerPosition = true;
    bool landscapeBannerPosition = true;
    /// <summary>
    /// Icon size in dp, recomputed by every ShowIcons call.
    /// </summary>
    int iconSize = 60;
    /// <summary>
    /// Given in dp and converted to pixels in Start on Android; on other platforms it stays 2 and
    /// is used as pixels.
    /// </summary>
    int iconSpacing = 2;

    void Start()
    {
        // The bridge and JNI are only used on a real Android device, so the editor and other
        // platforms skip startup entirely.
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            // Attaches the calling thread to the Java VM before the bridge makes JNI calls.
            AndroidJNI.AttachCurrentThread();
            writeLog("Start Direct-Tap SDK");
            var starter = new DirectTapPluginAndroid.Starter(applicationCode);
            starter.SetFullScreenOrientation(orientation);
            starter.SetTestMode(testMode);
            starter.Start();
            // ShowIcons subtracts spacing in screen pixels, so the spacing is converted here; for
            // example, 2 dp at 320 dpi becomes 4 px.
            iconSpacing = DpToPixel(iconSpacing);
        }
    }

    /// <summary>
    /// Unity runs Awake before Start, so the handlers are subscribed before the SDK starts and can
    /// receive its first callbacks.
    /// </summary>
    void Awake()
    {
        writeLog("Awake");
        instance = this;
        DirectTapPluginAndroid.onStartWaiting += DirectTapOnStartWaiting;
        DirectTapPluginAndroid.onShow += DirectTapOnShow;
        DirectTapPluginAndroid.onShowNotPossible += DirectTapOnShowNotPossible;
        DirectTapPluginAndroid.onDismiss += DirectTapOnDismiss;
        // Uses assignment rather than +=, so it replaces any handler set before.
        DirectTapPluginAndroid.isQuitOnShowNotPossible = HandleDirectTapOnShowNotPossible;
        DirectTapPluginAndroid.onReceiveAds += DirectTapOnReceiveAds;
        DirectTapPluginAndroid.onFailedToReceiveAds += DirectTapOnFailedToReceiveAds;
    }

    /// <summary>
    /// Removes the event handlers added in Awake so a disabled component gets no more callbacks.
    /// </summary>
    void OnDisable()
    {
        writeLog("OnDisable");
        DirectTapPluginAndroid.onStartWaiting -= DirectTapOnStartWaiting;
        DirectTapPluginAndroid.onShow -= DirectTapOnShow;
        DirectTapPluginAndroid.onShowNotPossible -= DirectTapOnShowNotPossible;
        DirectTapPluginAndroid.onDismiss -= DirectTapOnDismiss;
        DirectTapPluginAndroid.onReceiveAds -= DirectTapOnReceiveAds;
        DirectTapPluginAndroid.onFailedToReceiveAds -= DirectTapOnFailedToReceiveAds;
    }

    public void DirectTapOnStartWaiting()
    {
        writeLog("Start waiting");
    }

    public void DirectTapOnShow()
    {
        writeLog("Shown");
    }

    /// <summary>
    /// Turns the cause code into log text; codes outside 0 to 3 log an empty reason.
    /// </summary>
    public void DirectTapOnShowNotPossible(int cause)
    {
        string msg = string.Empty;
        switch (cause)
        {
            case 1:
                msg = "GUI error";
                break;
            case 0:
                msg = "No applications";
                break;
            case 2:
                msg = "All applications installed";
                break;
            case 3:
                msg = "Not yet fully loaded";
                break;
        }
        writeLog("Can't be shown because : " + msg);
    }

    /// <summary>
    /// Quits the application whenever a show is not possible, then returns false to the bridge.
    /// </summary>
    public bool HandleDirectTapOnShowNotPossible(int cause)
    {
        Application.Quit();
        return false;
    }

    /// <summary>
    /// Maps the dismissal cause to log text; unlisted codes log an empty reason.
    /// </summary>
    public void DirectTapOnDismiss(int cause)
    {
        string msg = string.Empty;
        switch (cause)
        {
            case 0:
                msg = "back button";
                break;
            case 1:
                msg = "close button";
                break;
            case 2:
                msg = "finish button";
                break;
            case 5:
                msg = "download";
                break;
            case 4:
                msg = "open url";
                break;
            case 3:
                msg = "outside";
                break;
        }
        writeLog("Dismissed with " + msg);
    }

    /// <summary>
    /// Keeps only the first ad in the list for OnInteract, so the list needs at least one entry.
    /// </summary>
    public void DirectTapOnReceiveAds(List<DirectTapPluginAndroid.DirectTapAd> listAds)
    {
        directTapAd = listAds[0];
    }

    /// <summary>
    /// Only causes 0 and 2 have text; any other code logs an empty reason.
    /// </summary>
    public void DirectTapOnFailedToReceiveAds(int cause)
    {
        string msg = string.Empty;
        switch (cause)
        {
            case 0:
                msg = "no application";
                break;
            case 2:
                msg = "applications all installed";
                break;
        }
		writeLog("onFailedToReceiveAds because " + msg);
    }

    void writeLog(string log)
    {
        Debug.Log("DIRECTTAP_UNITY " + log);
    }

	/// <summary>
	/// Creates a new full-screen ad each time with listener callbacks on and passes noWait to the
	/// bridge unchanged.
	/// </summary>
	public void ShowFullScreen(bool noWait)
	{
		var fullScreen = new DirectTapPluginAndroid.FullScreen();
		fullScreen.SetUseListener(true);
		fullScreen.SetNoWait(noWait);
		fullScreen.Show();
	}
	
	public void ShowFinishScreen(bool noWait)
	{
		var finishScreen = new DirectTapPluginAndroid.FinishScreen();
		finishScreen.SetUseListener(true);
		finishScreen.SetNoWait(noWait);
		finishScreen.Show();
	}
	
	/// <summary>
	/// refreshInterval is in milliseconds (10 seconds by default), and iconNum must be at least 1
	/// because it is used as a divisor.
	/// </summary>
	public void ShowIcons(int iconNum, int refreshInterval = 10 * 1000, string position = "'bottom'")
	{
        writeLog("Show Icon");
        // Splits the screen width into iconNum equal icons with iconNum+1 gaps. For example, width
        // 1080, spacing 4 px and 4 icons give (1080-20)/4 = 265 px, which PixelToDp turns into 132
        // dp at 320 dpi.
        iconSize = (Screen.width - iconSpacing * (iconNum + 1)) / iconNum;
        iconSize = PixelToDp(iconSize);
        var icon = new DirectTapPluginAndroid.Icon();
        icon.SetIconNumber(iconNum);
        // Position strings carry their own single quotes and go to the bridge as written.
        icon.SetIconPosition(position);
        icon.SetRefreshTimeInterval(refreshInterval);
        icon.SetIconSize(iconSize);
        icon.Show();
	}

    public void MakeIconVisible()
    {
        writeLog("Make Icon visible " + iconVisible);
        DirectTapPluginAndroid.Icon.MakeVisible(iconVisible);
        iconVisible = !iconVisible;
    }

    public void ChangeIconPosition()
    {
        writeLog("Change Icon position " + iconPosition);
        // The first call moves the icons to 'top-right' and the next to 'top-left', alternating
        // after that.
        DirectTapPluginAndroid.Icon.ChangePosition(iconPosition ? "'top-right'" : "'top-left'");
        iconPosition = !iconPosition;
    }

    public void DismissIcon()
    {
			writeLog("Dismiss Icon");
			DirectTapPluginAndroid.Icon.Dismiss();
    }
	
	public void RefreshIcon()
    {
			writeLog("Refresh Icon");
			DirectTapPluginAndroid.Icon.Refresh();
    }
	
	public void ShowBanner(bool fitScreenWidth = true, string position = "'top'")
	{
        writeLog("Show Banner");
		var banner = new DirectTapPluginAndroid.Banner();
        banner.SetBannerFitScreenWidth(fitScreenWidth);
        banner.SetBannerPosition(position);
        banner.Show();
	}

    public void MakeBannerVisible()
    {
        writeLog("Make Banner visible");
        DirectTapPluginAndroid.Banner.MakeVisible(bannerVisible);
        bannerVisible = !bannerVisible;
    }

    public void ChangeBannerPosition()
    {
        writeLog("Change Banner position " + bannerPosition);
        // Alternates 'top' and 'bottom', starting with 'top'; the large and landscape banners
        // follow the same pattern.
        DirectTapPluginAndroid.Banner.ChangePosition(bannerPosition ? "'top'" : "'bottom'");
        bannerPosition = !bannerPosition;
    }

	public void DismissBanner()
    {
			writeLog("Dismiss Banner");
			DirectTapPluginAndroid.Banner.Dismiss();
    }
	
	public void RefreshBanner()
    {
			writeLog("Refresh Banner");
			DirectTapPluginAndroid.Banner.Refresh();
    }
	
	public void ShowLargeBanner()
	{
        writeLog("Show LargeBanner");
		var largeBanner = new DirectTapPluginAndroid.LargeBanner();
        largeBanner.SetBannerPosition("'top'");
        largeBanner.Show();
	}

    public void MakeLargeBannerVisible()
    {
        writeLog("Make LargeBanner visible");
        DirectTapPluginAndroid.LargeBanner.MakeVisible(largeBannerVisible);
        largeBannerVisible = !largeBannerVisible;
    }

    public void ChangeLargeBannerPosition()
    {
        writeLog("Change LargeBanner position " + largeBannerPosition);
        DirectTapPluginAndroid.LargeBanner.ChangePosition(largeBannerPosition ? "'top'" : "'bottom'");
        largeBannerPosition = !largeBannerPosition;
    }

	public void DismissLargeBanner()
    {
		writeLog("Dismiss LargeBanner");
		DirectTapPluginAndroid.LargeBanner.Dismiss();
    }
	
	public void RefreshLargeBanner()
    {
			writeLog("Refresh LargeBanner");
			DirectTapPluginAndroid.LargeBanner.Refresh();
    }
	
	public void ShowLandscapeBanner()
	{
        writeLog("Show LandscapeBanner");
		var landscapeBanner = new DirectTapPluginAndroid.LandscapeBanner();
        landscapeBanner.SetBannerPosition("'top'");
        landscapeBanner.Show();
	}

    public void MakeLandscapeBannerVisible()
    {
        writeLog("Make LandscapeBanner visible");
        DirectTapPluginAndroid.LandscapeBanner.MakeVisible(landscapeBannerVisible);
        landscapeBannerVisible = !landscapeBannerVisible;
    }

    public void ChangeLandscapeBannerPosition()
    {
        writeLog("Change LandscapeBanner position " + landscapeBannerPosition);
        DirectTapPluginAndroid.LandscapeBanner.ChangePosition(landscapeBannerPosition ? "'top'" : "'bottom'");
        landscapeBannerPosition = !landscapeBannerPosition;
    }

	public void DismissLandscapeBanner()
    {
		writeLog("Dismiss LandscapeBanner");
		DirectTapPluginAndroid.LandscapeBanner.Dismiss();
    }
	
	public void RefreshLandscapeBanner()
    {
		writeLog("Refresh LandscapeBanner");
		DirectTapPluginAndroid.LandscapeBanner.Refresh();
    }

	
	/// <summary>
	/// Clears the cached ad before requesting, so OnInteract does nothing until
	/// DirectTapOnReceiveAds stores the first ad of the new list.
	/// </summary>
	public void GetAdsIcon()
	{
		writeLog("Get AdsIcon");
		directTapAd = null;
		var adsIcon = new DirectTapPluginAndroid.AdsIcon();
		adsIcon.Get();
	}
	
	/// <summary>
	/// Taps the cached ad at most once; clearing it makes later calls do nothing until another ad
	/// list arrives.
	/// </summary>
	public void OnInteract()
	{
		if (directTapAd != null)
			{
				writeLog("Click on " + directTapAd.Name);
				directTapAd.Tap();
				directTapAd = null;
			}
	}

    /// <summary>
    /// Uses Android's 160 dpi baseline and truncates: at 320 dpi, 265 px becomes 132 dp.
    /// </summary>
    public static int PixelToDp(int pixel)
    {
        return (int)(pixel * 160.0f / Screen.dpi);
    }

    /// <summary>
    /// The inverse of PixelToDp, also truncating: 2 dp at 320 dpi is 4 px.
    /// </summary>
    public static int DpToPixel(int dp)
    {
        return (int)(dp * Screen.dpi / 160.0f);
    }
}
