/*
 * Keeps one banner, one main interstitial, one house interstitial and one native-ad loader per
 * AdMob object, plus the video shared through RewardBasedVideoAd.Instance. A new request for the
 * banner or either interstitial destroys and replaces the one before, so later Show, Hide and
 * ShowInterstitial calls act on the newest. Of all these ads, only the main interstitial reports
 * its load, failure, opening and closing, through the four events.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/*
 * AdMob.cs connects ZalrefenSdk to Google Mobile Ads: it creates and loads the banner, the
 * interstitials, the rewarded video and the native ads, and passes the interstitial's events on.
 */
public class AdMob {

	public event Action InterstitialLoaded;
	public event Action InterstitialFailed;
	public event Action InterstitialShown;
	public event Action InterstitialClosed;

	public BannerView bannerView;
	/// <summary>
	/// This is the library's single shared instance, so every AdMob object loads into the same
	/// video. No handlers are attached to it here.
	/// </summary>
	public RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

	public NativeAppInstallAd appInstallAd;
	public bool appInstallAdLoaded;
	public NativeContentAd contentAd;
	public bool contentAdLoaded;

	InterstitialAd interstitial;
	InterstitialAd houseInterstitial;
	AdLoader adLoader;

	AdRequest CreateRequest() {
		return new AdRequest.Builder().Build();
	}

	public void RequestBanner(string adUnitId, AdSize size, AdPosition position) {
		// The old banner is destroyed before the new one is made, so this object keeps only one
		// banner alive.
		if (bannerView != null) {
			bannerView.Destroy();
		}
		bannerView = new BannerView(adUnitId, size, position);
		bannerView.OnAdLoaded += (sender, args) => Debug.Log("Admob banner loaded");
		bannerView.OnAdFailedToLoad += (sender, args) => Debug.Log("Admob banner failed to load: " + args.Message);
		bannerView.LoadAd(CreateRequest());
	}

	public void ShowAdmobBanner() {
		// RequestBanner must run first: until then bannerView is null and this call throws.
		bannerView.Show();
		Debug.Log("Admob banner shown");
	}

	public void HideAdmobBanner() {
		bannerView.Hide();
		Debug.Log("Admob banner hidden");
	}

	public void RequestInterstitial(string adUnitId) {
		if (interstitial != null) {
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);
		// Each lambda reads the event's current subscribers only when the ad event fires, so
		// handlers added after RequestInterstitial still get it.
		interstitial.OnAdLoaded += (sender, args) => Raise(InterstitialLoaded);
		interstitial.OnAdFailedToLoad += (sender, args) => Raise(InterstitialFailed);
		interstitial.OnAdOpening += (sender, args) => Raise(InterstitialShown);
		interstitial.OnAdClosed += (sender, args) => Raise(InterstitialClosed);
		interstitial.LoadAd(CreateRequest());
	}

	/// <summary>
	/// Returns false when no interstitial is loaded.
	/// </summary>
	public bool ShowInterstitial() {
		return Show(interstitial);
	}

	public void RequestHouseInterstitial(string adUnitId) {
		if (houseInterstitial != null) {
			houseInterstitial.Destroy();
		}
		// No handlers are attached, so nobody learns of this ad's load, failure or close;
		// ShowHouseInterstitial's result is the only signal.
		houseInterstitial = new InterstitialAd(adUnitId);
		houseInterstitial.LoadAd(CreateRequest());
	}

	public bool ShowHouseInterstitial() {
		return Show(houseInterstitial);
	}

	bool Show(InterstitialAd ad) {
		if (ad != null && ad.IsLoaded()) {
			ad.Show();
			return true;
		}
		return false;
	}

	public void RequestRewardBasedVideo(string adUnitId) {
		rewardBasedVideo.LoadAd(CreateRequest(), adUnitId);
	}

	/// <summary>
	/// A loaded app-install ad lands in appInstallAd and a content ad in contentAd; their flags tell
	/// ZalrefenSdk.Update to copy them.
	/// </summary>
	public void RequestNativeAdvanced(string adUnitId) {
		// Each call makes a new loader. The loaded flags are only ever set to true in this class
		// and never cleared here.
		adLoader = new AdLoader(adUnitId);
		adLoader.OnAppInstallAdLoaded += (sender, args) => {
			appInstallAd = args.nativeAppInstallAd;
			appInstallAdLoaded = true;
		};
		adLoader.OnContentAdLoaded += (sender, args) => {
			contentAd = args.nativeContentAd;
			contentAdLoaded = true;
		};
		adLoader.OnAdFailedToLoad += (sender, args) => Debug.Log("Native ad failed to load: " + args.Message);
		adLoader.LoadAd(CreateRequest());
	}

	/// <summary>
	/// An event with no subscribers is null, and calling it would throw.
	/// </summary>
	void Raise(Action handler) {
		if (handler != null) {
			handler();
		}
	}
}
