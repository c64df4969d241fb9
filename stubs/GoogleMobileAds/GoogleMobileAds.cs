// Stand-in for the Google Mobile Ads service (GoogleMobileAds.Api): no ad server is reached. As the
// service does, it answers on later frames of the frame loop, never inside the call: a request
// fills on the next frame with a blank ad, or fails there if the host has switched Fill off; a shown
// interstitial or rewarded video opens on the next frame and closes 2 s of unscaled time after
// (a pause sets the time scale to 0), and is no longer loaded from the Show on; native ads carry
// what the host gives them (blank by default).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    /// <summary>A banner's size: only which one is asked for matters here.</summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();
        public static readonly AdSize IABBanner = new AdSize();
        public static readonly AdSize Leaderboard = new AdSize();
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>The host's switches for the service stand-in.</summary>
    public static class MobileAdsService
    {
        /// <summary>Whether requests fill.</summary>
        public static bool Fill = true;
        /// <summary>What a native request loads: an app-install ad, else a content ad, else nothing.</summary>
        public static NativeAppInstallAd NextAppInstallAd = new NativeAppInstallAd();
        public static NativeContentAd NextContentAd;

        static readonly List<(float asked, float due, Action answer)> answers = new List<(float, float, Action)>();

        static MobileAdsService()
        {
            Host.OnFrame += Answer;
            Host.OnReset += answers.Clear;
        }

        /// <summary>Gives the answer on a later frame, once that many seconds of unscaled time have passed.</summary>
        internal static void Later(Action answer, float seconds = 0) => answers.Add((Time.unscaledTime, Time.unscaledTime + seconds, answer));

        static void Answer()
        {
            foreach (var a in answers.Where(a => Time.unscaledTime > a.asked + 1e-6f && Time.unscaledTime + 1e-4f >= a.due).ToList())
            {
                answers.Remove(a);
                Host.Call(a.answer);
            }
        }

        internal static void Load(Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            bool fill = Fill;
            Later(() => { if (fill) loaded(); else failed(new AdFailedToLoadEventArgs { Message = "No fill" }); });
        }
    }

    public class BannerView
    {
        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool IsLoaded { get; private set; }
        public bool IsShowing { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        bool hidden;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { Size = adSize; Position = position; }
        /// <summary>Once loaded, the banner shows unless hidden since.</summary>
        public void LoadAd(AdRequest request) => MobileAdsService.Load(() =>
        {
            IsLoaded = true;
            IsShowing = !hidden;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }, e => OnAdFailedToLoad?.Invoke(this, e));
        public void Show() { hidden = false; IsShowing = IsLoaded; }
        public void Hide() { hidden = true; IsShowing = false; }
        public void Destroy() { IsLoaded = IsShowing = false; }
    }

    /// <summary>A full-screen ad: once loaded, a show opens it on the next frame and closes it 2 s later.</summary>
    public class FullScreenAd
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load() => MobileAdsService.Load(() =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }, e => OnAdFailedToLoad?.Invoke(this, e));
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAdsService.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                MobileAdsService.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty), 2);
            });
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => Load();
        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public void LoadAd(AdRequest request, string adUnitId) => Load();
    }

    public class NativeAppInstallAd
    {
        public Texture2D AdChoicesLogo, Icon;
        public List<Texture2D> Images = new List<Texture2D>();
        public string Headline = "", Body = "", Price = "", CallToAction = "", Store = "";
        public Texture2D GetAdChoicesLogoTexture() => AdChoicesLogo;
        public List<Texture2D> GetImageTextures() => Images;
        public Texture2D GetIconTexture() => Icon;
        public string GetHeadlineText() => Headline;
        public string GetBodyText() => Body;
        public string GetCallToActionText() => CallToAction;
        public string GetPrice() => Price;
        public string GetStore() => Store;
    }

    public class NativeContentAd
    {
        public Texture2D AdChoicesLogo, Logo;
        public List<Texture2D> Images = new List<Texture2D>();
        public string Advertiser = "", Body = "", CallToAction = "", Headline = "";
        public Texture2D GetAdChoicesLogoTexture() => AdChoicesLogo;
        public string GetAdvertiserText() => Advertiser;
        public string GetBodyText() => Body;
        public string GetCallToActionText() => CallToAction;
        public string GetHeadlineText() => Headline;
        public List<Texture2D> GetImageTextures() => Images;
        public Texture2D GetLogoTexture() => Logo;
    }

    public class NativeAppInstallAdEventArgs : EventArgs { public NativeAppInstallAd nativeAppInstallAd { get; set; } }
    public class NativeContentAdEventArgs : EventArgs { public NativeContentAd nativeContentAd { get; set; } }

    /// <summary>Loads native app-install and content ads for one ad unit.</summary>
    public class AdLoader
    {
        public event EventHandler<NativeAppInstallAdEventArgs> OnAppInstallAdLoaded;
        public event EventHandler<NativeContentAdEventArgs> OnContentAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public AdLoader(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            NativeAppInstallAd appInstallAd = MobileAdsService.NextAppInstallAd;
            NativeContentAd contentAd = MobileAdsService.NextContentAd;
            MobileAdsService.Load(() =>
            {
                if (appInstallAd != null)
                    OnAppInstallAdLoaded?.Invoke(this, new NativeAppInstallAdEventArgs { nativeAppInstallAd = appInstallAd });
                else if (contentAd != null)
                    OnContentAdLoaded?.Invoke(this, new NativeContentAdEventArgs { nativeContentAd = contentAd });
                else
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }
    }
}
