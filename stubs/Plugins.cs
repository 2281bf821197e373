// Stand-ins for the plug-ins the game uses: Google Mobile Ads (no ad service: an interstitial that
// was loaded shows at once and closes), Google Analytics (hits are written to the log), the CN
// joystick (the host sets its axes), and the SmartLocalization and MiniJSON namespaces that the
// scripts only name (Namespaces.cs, compiled with the game). Written from the game's callers, not
// the makers' code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddTestDevice(string id) { return this; }
            public AdRequest Build() { return request; }
        }
    }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public enum AdPosition { Bottom }

    public class BannerView
    {
        public readonly string adUnitId;
        public bool loaded, visible;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; visible = true; Debug.Log("Banner " + adUnitId + " loaded"); }
        public void Show() { visible = true; Debug.Log("Banner " + adUnitId + " shown"); }
        public void Hide() { visible = false; Debug.Log("Banner " + adUnitId + " hidden"); }
    }

    public class InterstitialAd
    {
        public readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> AdOpened, AdClosed;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        /// <summary>Shows a loaded ad: it opens and closes at once and must be loaded again.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Interstitial " + adUnitId + " shown");
            if (AdOpened != null) AdOpened(this, EventArgs.Empty);
            if (AdClosed != null) AdClosed(this, EventArgs.Empty);
        }
    }
}

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>The host holds the joystick at a value.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
    }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;
    void Awake() { instance = this; }
    public void LogScreen(string title) { Debug.Log("Analytics screen: " + title); }
    public void LogEvent(string category, string action, string label, long value) { Debug.Log("Analytics event: " + category + " / " + action); }
}
