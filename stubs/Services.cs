// Stand-ins for the ad service (Google Mobile Ads interstitials), the analytics service
// (GoogleAnalyticsV4) and the local notification plug-in: no service behind them, each prints what
// it would do.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public int Width, Height;

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Counts as loaded at once and raises no load events; the real interstitial loads over
            // the network and reports the outcome through events.
            loaded = true;
            Debug.Log("Ads: interstitial " + adUnitId + " requested");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Debug.Log("Ads: interstitial " + adUnitId + " shows");
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
        }
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }
}

public static class LocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle,
    }

    public static void SendNotification(int id, long delaySeconds, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        Debug.Log("Notification #" + id + " in " + delaySeconds + " s: " + title + " - " + message);
    }
}
