// Stand-in for the DirectTap Android ad SDK. It has no ads to show: a full-screen or finish screen
// reports "show not possible" (cause 0) through its events, a finish screen then asks
// isQuitOnShowNotPossible, the ads icon fails to receive ads; banner and icon calls are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DirectTapPluginAndroid
{
    public static event Action onStartWaiting;
    public static event Action onShow;
    public static event Action<int> onShowNotPossible;
    public static event Action<int> onDismiss;
    public static Func<int, bool> isQuitOnShowNotPossible;
    public static event Action<List<DirectTapAd>> onReceiveAds;
    public static event Action<int> onFailedToReceiveAds;

    const int NoApplications = 0;

    internal static void Reset()
    {
        onStartWaiting = null; onShow = null; onShowNotPossible = null; onDismiss = null;
        isQuitOnShowNotPossible = null; onReceiveAds = null; onFailedToReceiveAds = null;
    }

    static void Print(string what) { Debug.Log("DirectTap SDK: " + what); }

    public class Starter
    {
        readonly string code;
        int orientation;
        bool testMode;

        public Starter(string applicationCode) { code = applicationCode; }

        public void SetFullScreenOrientation(int value) { orientation = value; }

        public void SetTestMode(bool value) { testMode = value; }

        public void Start() { Print("start " + code + " orientation " + orientation + " test " + testMode); }
    }

    public class FullScreen
    {
        protected bool useListener;

        public void SetUseListener(bool value) { useListener = value; }

        /// <summary>With no ad to show there is nothing to wait for.</summary>
        public void SetNoWait(bool value) { }

        public virtual void Show()
        {
            Print("full-screen ad requested, none to show");
            if (useListener && onShowNotPossible != null) onShowNotPossible(NoApplications);
        }
    }

    public class FinishScreen : FullScreen
    {
        public override void Show()
        {
            Print("finish screen requested, none to show");
            if (useListener && onShowNotPossible != null) onShowNotPossible(NoApplications);
            if (isQuitOnShowNotPossible != null) isQuitOnShowNotPossible(NoApplications);
        }
    }

    public class Icon
    {
        int number, interval, size;
        string position;

        public void SetIconNumber(int value) { number = value; }

        public void SetIconPosition(string value) { position = value; }

        public void SetRefreshTimeInterval(int value) { interval = value; }

        public void SetIconSize(int value) { size = value; }

        public void Show() { Print("icons " + number + " at " + position + " size " + size + " refresh " + interval); }

        public static void MakeVisible(bool visible) { Print("icons visible " + visible); }

        public static void ChangePosition(string value) { Print("icons moved to " + value); }

        public static void Dismiss() { Print("icons dismissed"); }

        public static void Refresh() { Print("icons refreshed"); }
    }

    public class Banner
    {
        readonly string kind;
        bool fit;
        string position;

        public Banner() : this("banner") { }

        protected Banner(string kind) { this.kind = kind; }

        public void SetBannerFitScreenWidth(bool value) { fit = value; }

        public void SetBannerPosition(string value) { position = value; }

        public void Show() { Print(kind + " shown at " + position + (fit ? " fitting the screen width" : "")); }

        public static void MakeVisible(bool visible) { Print("banner visible " + visible); }

        public static void ChangePosition(string value) { Print("banner moved to " + value); }

        public static void Dismiss() { Print("banner dismissed"); }

        public static void Refresh() { Print("banner refreshed"); }
    }

    public class LargeBanner : Banner
    {
        public LargeBanner() : base("large banner") { }

        public new static void MakeVisible(bool visible) { Print("large banner visible " + visible); }

        public new static void ChangePosition(string value) { Print("large banner moved to " + value); }

        public new static void Dismiss() { Print("large banner dismissed"); }

        public new static void Refresh() { Print("large banner refreshed"); }
    }

    public class LandscapeBanner : Banner
    {
        public LandscapeBanner() : base("landscape banner") { }

        public new static void MakeVisible(bool visible) { Print("landscape banner visible " + visible); }

        public new static void ChangePosition(string value) { Print("landscape banner moved to " + value); }

        public new static void Dismiss() { Print("landscape banner dismissed"); }

        public new static void Refresh() { Print("landscape banner refreshed"); }
    }

    public class AdsIcon
    {
        public void Get()
        {
            Print("ads icon requested, none to receive");
            if (onFailedToReceiveAds != null) onFailedToReceiveAds(NoApplications);
        }
    }

    public class DirectTapAd
    {
        public string Name { get; set; }

        public void Tap() { Print("ad tapped " + Name); }
    }
}
