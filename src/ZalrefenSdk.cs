/*
 * Persistent singleton that sets up and shows ads from several networks. Awake, or the Instance
 * getter, runs initialize once: it picks store URLs and ad IDs, creates the cross-promo object,
 * and prepares every network named in any AdSequence, failovers included. ShowSequence then
 * rotates through a sequence, calling showAdNetwork and falling back through ShowFailover when a
 * network reports no ad. AdMob events update DoneWithAds, and Update polls AdMob flags to copy
 * loaded native ad data into public storage fields, whose ready flags other code can read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System.Linq;


/*
 * ZalrefenSdk.cs is connector and initializer for all ad providers.  Some variables include
 * Admob ID's, and some useful structs for storing content.
 */

public class ZalrefenSdk : MonoBehaviour {
	
	[Space(30)]
	[Header ("ZalrefenSDK Version 2.8.3 ")]
	[Header ("Uninstall SDK,   xml Ads Settings,    Zalrefen Interstitial,    Googel Mobile Ads 16-Feb-18,    Unity Ads v2.0 (17-Mar-18),    ")]

	public AdSequence[] adSequences;	
	/// <summary>
	/// When true, initialize requests one banner using admobBannerSize and admobBannerPosition.
	/// </summary>
	public bool admobBanner;
	public BannerSize admobBannerSize = BannerSize.SmartBanner;
	public GoogleMobileAds.Api.AdPosition admobBannerPosition;
  	bool initialized = false;
	
	
	[Tooltip("The application identifier. Example value: com.company.app.")]
	string bundleIdentifier;
	
	[Tooltip("Android Store")]
	AndroidStore androidStore;
	
	[Header("Google Play")]	

	[Tooltip ("Google Play: More Fun URL")]
	public string gpMoreFunURL;
	[Tooltip ("Google Play: Rate Us URL")]
  	string gpRateUsURL = "https://play.google.com/store/apps/details?id=";
	[Tooltip ("Google Play: Admob Banner ID")]
  	public string gpAdmobBannerID;
	[Tooltip ("Google Play: Admob Interstitial ID")]
  	public string gpAdmobInterstitialID;
    [Tooltip("Google Play: Admob House Interstitial ID")]
    public string gpAdmobHouseInterstitialID;
    [Tooltip("Google Play: Admob House Interstitial ID")]
    public string gpAdmobRewardedID;
    [Tooltip("Google Play: Unity Ads ID")]
    public string gpUnityAdsID;
	[Tooltip("Google Play: NativeAdvnced ID")]
	public string gpNativeAdvancedID;
	
	
	
	
	[Header ("Amazon Store")]	
	[HideInInspector]
	public string amAdmobBannerID;
	[HideInInspector]
	[Tooltip ("Amazon Store: Admob Interstitial ID")]
	public string amAdmobInterstitialID;
	[HideInInspector]
    public string amAdmobHouseInterstitialID;
    [HideInInspector]
    public string amAdmobRewardedID;
	
	/// <summary>
	/// Amazon counterpart of gpRateUsURL; initialize also appends "&amp;showAll=1" to the completed
	/// URL to build moreFunURL.
	/// </summary>
	string amRateUsURL = "http://www.amazon.com/gp/mas/dl/android?p=";
	
	[Header ("Apple Store")]	
  	public string aSMoreFunURL;
	[Tooltip ("Apple Store: Rate Us URL")]
  	public string aSRateUsURL;
	[Tooltip ("Apple IOS: Admob Banner ID")]
	public string aSAdmobBannerID;
	[Tooltip ("Apple IOS: Admob Interstitial ID")]
	public string aSAdmobInterstitialID;
	[Tooltip("Apple IOS: Admob House Interstitial ID")]
    public string aSAdmobHouseInterstitialID;
    [Tooltip("Apple IOS: Admob House Interstitial ID")]
    public string aSAdmobRewardedID;
    [Tooltip("Apple IOS: Unity Ads ID")]
    public string aSUnityAdsID;
	[Tooltip("Apple IOS: NativeAdvnced ID")]
	public string aSNativeAdvancedID;
	
	/// <summary>
	/// The last AdMob interstitial event seen, written by the handlers that OnEnable subscribes.
	/// </summary>
	[HideInInspector]
	public InterstitalState DoneWithAds;
	
 	public AdMob adMob = new AdMob();
	string moreFunURL;
	string rateUsURL;
	string admobBannerID;
	string admobInterstitialID;
    string admobHouseInterstitialID;
    string admobRewardedID;
    string unityAdsID;
	bool initAdmobBanner;
	bool initAdmobInterstitial;
    bool initAdmobHouseInterstitial;
    bool initAdmobRewarded;
	
    public Dictionary<string, string> revmobIds;

	string store;
	
	/// <summary>
	/// Each handler maps one AdMob interstitial event to a DoneWithAds state and logs it; a failure
	/// maps to NotLoaded.
	/// </summary>
	public void OnEnable() {
		adMob.InterstitialShown += ()=> {
			DoneWithAds = InterstitalState.Shown;
			Debug.Log("Interstial is showing sdk");
		}; 
		adMob.InterstitialFailed += ()=> {
			DoneWithAds = InterstitalState.NotLoaded;
			Debug.Log("Interstial is is Unknown Condition");
		}; 
		adMob.InterstitialLoaded += ()=> {
			DoneWithAds = InterstitalState.Loaded;
			Debug.Log("Sdk Interstitial Loaded");
		};

		adMob.InterstitialClosed += ()=> {
			DoneWithAds = InterstitalState.Closed;
			Debug.Log("Interstial is closed sdk");
		};
	}
			
	public void Start () {

	}
	
	/// <summary>
	/// Backing field for the singleton, set by the first Awake or found lazily by Instance.
	/// </summary>
	private static ZalrefenSdk _instance;
	
	
	/// <summary>
	/// The first instance claims the singleton, initializes and survives scene loads. Any later
	/// copy destroys its whole GameObject, so only one SDK object remains.
	/// </summary>
	void Awake() {
		bundleIdentifier = Application.identifier;
        if (_instance == null) {
            _instance = this;
			initialize();
            DontDestroyOnLoad(this);
        } else {
            if (this != _instance) {
                Destroy(this.gameObject);
            }
        }
    }
	
	/// <summary>
	/// Falls back to searching the scene when accessed before any Awake, and calls initialize on
	/// every access; the initialized flag makes repeat calls return at once. Returns null if no
	/// ZalrefenSdk exists.
	/// </summary>
	public static ZalrefenSdk Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<ZalrefenSdk>();
                if (_instance && _instance.gameObject)
                    DontDestroyOnLoad(_instance.gameObject);
            }
			if (_instance != null) {
				_instance.initialize();
			}
            return _instance;
        }
    }
	
	public GameObject ZalrefenCrossPromo;
	private CrossPromo crossPromo;
	
	public void LogScreen(string title) {
		Analytics.CustomEvent(title);
		
	}
	
	/// <summary>
	/// The birth year is today's year minus age; for example, age 25 in year Y gives Y - 25.
	/// </summary>
	public void SetGenderAge(Gender gender, int age) {
		Analytics.SetUserGender(gender);
		DateTime now = DateTime.Today;
		Analytics.SetUserBirthYear(now.Year-age);
		Debug.Log("Gender set : "+gender+" Birth year: "+(DateTime.Today.Year-age));
	}
	
	public string MoreFunURL() {
		return moreFunURL;
	}

	public string RateUsURL() {
		return rateUsURL;
	}
	
 	/// <summary>
 	/// The body runs once, guarded by initialized. Store selection sets URLs and IDs first, because
 	/// the banner and network requests below read those IDs. The flag is set only at the end, so
 	/// the body is skipped on later calls only after it has run to completion.
 	/// </summary>
 	void initialize() {
		if (!initialized) {
			bundleIdentifier = Application.identifier;
			// Amazon builds both URLs from the Amazon prefix. Any other store uses the Google Play
			// URLs and also requests a native advanced ad.
			if (androidStore == AndroidStore.Amazon) {
				store = "amazon";
				rateUsURL = amRateUsURL+bundleIdentifier;
				moreFunURL = rateUsURL+"&showAll=1";
				admobBannerID = "";
				admobInterstitialID = "";
                admobHouseInterstitialID = "";
                admobRewardedID = "";
            } else {
                RequestNativeAdvanced();
				store = "google";
				moreFunURL = gpMoreFunURL;
				rateUsURL = gpRateUsURL+bundleIdentifier;
				admobBannerID = "";
				admobInterstitialID = "";
                admobHouseInterstitialID = "";
                admobRewardedID = "";
                unityAdsID = "";
			} 
			// ZalrefenCrossPromo must be assigned, since Instantiate throws on null. The copy is
			// parented here so it persists with this object, and crossPromo is needed to show
			// SABLOINTERSTITIAL.
			GameObject tempCP = Instantiate(ZalrefenCrossPromo, Vector3.zero, Quaternion.identity);
			tempCP.transform.SetParent(this.transform);
			crossPromo = tempCP.GetComponentInChildren<CrossPromo>();
			// The banner is requested only when admobBanner is set; interstitials and videos are
			// prepared only if some sequence names them.
			if (admobBanner) {
				initializeAdmobBanner();
            }
			// Visits every slot and both failovers of each sequence. A network named several times
			// is set up once, because each init method skips work it has already done.
			foreach (AdSequence adSequence in adSequences) {
				foreach (AdNetwork a in adSequence.adSequence) {
					initAdNetwork(a);
				}
				initAdNetwork(adSequence.failOver);
				initAdNetwork(adSequence.failOver2);
			}
			initialized = true;
		}
	}
	
	
	/// <summary>
	/// Maps a network to its setup step. EMPTY and SABLOINTERSTITIAL need none here, since the
	/// cross-promo object is created in initialize; both Unity cases share one Unity Ads
	/// initialization.
	/// </summary>
	void initAdNetwork(AdNetwork adNetwork) {
		switch (adNetwork) {
			case AdNetwork.EMPTY : 
				break;
			case AdNetwork.ADMOBINTERSTITIAL : 
				initializeAdmobInterstitial();
				break;
		    case AdNetwork.ADMOBHOUSEINTERSTITIAL:
		        initializeAdmobHouseInterstitial();
		        break;
		    case AdNetwork.ADMOBREWARDEDVIDEO:
		        initializeAdmobRewardedVideo();
		        break;
		    case AdNetwork.SABLOINTERSTITIAL:
		        break;
		    case AdNetwork.UnityVideo:
		        initializeUnityAds();
		        break;
		    case AdNetwork.UnityRewardedVideo:
		        initializeUnityAds();
                break;
		}
	}
	
	/// <summary>
	/// Shows the ad at the sequence's current slot and advances Count cyclically before showing, so
	/// the rotation moves on even if the ad fails. Example: with three slots and Count 2, it shows
	/// slot 2 and sets Count to 0. Nothing is shown, and Count stays put, only when both skipFirst
	/// and IsFirst are true. Ids past the last index are ignored.
	/// </summary>
	public void ShowSequence(int sequenceId) {
		if (adSequences.Length-1 >= sequenceId) {
			AdSequence sequence = adSequences[sequenceId];
			AdNetwork current = sequence.adSequence[sequence.Count];
			if (!sequence.skipFirst || !sequence.IsFirst) {
				sequence.Count = (sequence.Count+1)%sequence.adSequence.Length;
				Debug.Log(sequence.Count);
				Debug.Log(current);
				// A false result means the network had no ad ready, so the failover chain is
				// tried.
				if (!showAdNetwork(current)) {
					ShowFailover(current, sequence.failOver, sequence.failOver2);
				}
			}
		}
	}

	/// <summary>
	/// Returns false only when the chosen network reports that nothing was shown. EMPTY and
	/// unmatched values return true, which tells callers not to try a failover.
	/// </summary>
	public bool showAdNetwork(AdNetwork currNetwork)
	{
		bool showStatus = true;
		switch (currNetwork) {
			case AdNetwork.EMPTY :
	         
				break;
			case AdNetwork.ADMOBINTERSTITIAL:
				showStatus = ShowAdmobInterstitial();
	            
				break;
		    case AdNetwork.ADMOBHOUSEINTERSTITIAL:
		        showStatus = ShowAdmobHouseInterstitial();
		        break;
		    case AdNetwork.ADMOBREWARDEDVIDEO:
		        showStatus = ShowAdmobRewardedVideo();
				break;
		    case AdNetwork.SABLOINTERSTITIAL:
		        showStatus = showZalrefenInterstitial();
		        break;
		    case AdNetwork.UnityVideo:
		        showStatus = ShowUnityAd();
		        break;
			case AdNetwork.UnityRewardedVideo:
				showStatus = ShowUnityRewardedAd();
				break;
		}
		return showStatus;
	}

	/// <summary>
	/// Requests at most one banner. The flag is set even when admobBannerSize matches no case, so
	/// later calls never retry.
	/// </summary>
	public void initializeAdmobBanner() {
		if (!initAdmobBanner) {
			switch(admobBannerSize) {
				case BannerSize.Banner:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.Banner, admobBannerPosition);
				break;
			case BannerSize.IABBanner:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.IABBanner, admobBannerPosition);
				break;
			case BannerSize.Leaderboard:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.Leaderboard, admobBannerPosition);
				break;
			case BannerSize.MediumRectangle:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.MediumRectangle, admobBannerPosition);
				break;
			case BannerSize.SmartBanner:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.SmartBanner, admobBannerPosition);
				break;
				default : 
				break;
			}
			initAdmobBanner = true;
		}
	}
	
	
	//this function will show a cross promo interstitial
	private bool showZalrefenInterstitial() {
		bool showStatus = true;
		crossPromo.showZalrefenAds();
		return showStatus;
	}
	
	/// <summary>
	/// Guards the single initial request; later reloads come from DelayedAdmobInterstitialReload
	/// instead.
	/// </summary>
	private void initializeAdmobInterstitial() {
		if (!initAdmobInterstitial) {
			adMob.RequestInterstitial(admobInterstitialID);
			initAdmobInterstitial = true;
		}
	}

    private void initializeAdmobHouseInterstitial() {
        if (!initAdmobHouseInterstitial) {
            adMob.RequestHouseInterstitial(admobHouseInterstitialID);
            initAdmobHouseInterstitial = true;
        }
    }

    private void initializeAdmobRewardedVideo() {
        if (!initAdmobRewarded) {
            adMob.RequestRewardBasedVideo (admobRewardedID);
            initAdmobRewarded = true;
        }
    }




    /// <summary>
    /// Skips platforms without Unity Ads support and never initializes twice, so both Unity network
    /// kinds can call it.
    /// </summary>
    private void initializeUnityAds() {
        if (Advertisement.isSupported) {
            if (!Advertisement.isInitialized) {
                Advertisement.Initialize(unityAdsID);
            }
        }
    }
	
	/// <summary>
	/// Whatever ShowInterstitial returns, a new interstitial is requested five seconds later.
	/// Invoke finds the method by its name string, so renaming that method needs the string changed
	/// too.
	/// </summary>
	private bool ShowAdmobInterstitial(){
		bool showStatus = true;
		showStatus = adMob.ShowInterstitial();
		//once shown reload ad
		Invoke("DelayedAdmobInterstitialReload", 5);
		return showStatus;
	}
	
	void DelayedAdmobInterstitialReload(){
		adMob.RequestInterstitial(admobInterstitialID);
	}
    /// <summary>
    /// Same show-then-reload pattern as ShowAdmobInterstitial, applied to the house interstitial.
    /// </summary>
    private bool ShowAdmobHouseInterstitial() {
        bool showStatus = true;
        showStatus = adMob.ShowHouseInterstitial();
        //once shown reload ad
        Invoke("DelayedAdmobHouseInterstitialReload", 5);
        return showStatus;
    }

    void DelayedAdmobHouseInterstitialReload() {
        adMob.RequestHouseInterstitial(admobHouseInterstitialID);
    }

    /// <summary>
    /// Shows a video only if one is already loaded, then always requests the next one so a later
    /// call has something ready.
    /// </summary>
    public bool ShowAdmobRewardedVideo() {
        bool showStatus = true;
        if (adMob.rewardBasedVideo.IsLoaded()) {
            adMob.rewardBasedVideo.Show();
        } else {
            showStatus = false;
        }
        adMob.RequestRewardBasedVideo (admobRewardedID);
        return showStatus;
    }

    /// <summary>
    /// Does nothing until AdMob has created a bannerView.
    /// </summary>
    public void HideBanner()
    {
		if(adMob != null)
		{
			if(adMob.bannerView != null)
			{
				adMob.HideAdmobBanner();
			}
		}
    }

    /// <summary>
    /// Also needs an existing bannerView, so it cannot create the first banner;
    /// initializeAdmobBanner returns at once if a banner was already requested.
    /// </summary>
    public void ShowBanner()
    {
        if(adMob != null)
		{
			if(adMob.bannerView != null)
			{
				initializeAdmobBanner();
				adMob.ShowAdmobBanner();
			}
		}
    }

    /// <summary>
    /// Uses the Unity Ads placement named "video" and returns false when it is not ready, which
    /// sends ShowSequence to the failovers.
    /// </summary>
    public bool ShowUnityAd() {
        bool showStatus = true;
        if (Advertisement.IsReady("video")) {
            Advertisement.Show("video");
        } else {
            showStatus = false;
        }
        Debug.Log("Unity ID: " + unityAdsID);
        return showStatus;
    }
	
	/// <summary>
	/// Returns Advertisement.IsReady for the "rewardedVideo" placement.
	/// </summary>
	public bool isUnityRewardedAvailable(){
		bool showStatus = true;
        if (Advertisement.IsReady("rewardedVideo")) {
            showStatus = true;
        }else {
            showStatus = false;
        }
		return showStatus;
		
	}

    /// <summary>
    /// Shows the "rewardedVideo" placement with HandleShowResult as the callback, which receives
    /// the outcome when the ad ends.
    /// </summary>
    public bool ShowUnityRewardedAd() {
        bool showStatus = true;
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show("rewardedVideo", options);
        } else {
            showStatus = false;
        }
        Debug.Log("Unity ID: " + unityAdsID);
        return showStatus;
    }

    /// <summary>
    /// Only logs the outcome; nothing here acts on a finished or skipped view.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
	
	/// <summary>
	/// Tries failOver unless it is the network that just failed, then tries failOver2 only if
	/// failOver also returned false and differs from it. Example: current ADMOBINTERSTITIAL,
	/// failOver UnityVideo not ready, failOver2 SABLOINTERSTITIAL, so the cross promo is shown. If
	/// failOver equals current, failOver2 is not tried.
	/// </summary>
	void ShowFailover(AdNetwork current, AdNetwork failOver, AdNetwork failOver2) {
		Debug.Log("Failed: "+current);
		if (current != failOver) {
			bool tempValue = showAdNetwork(failOver);
			Debug.Log("fail over result "+tempValue);
			if (failOver != failOver2 && !tempValue) {
				showAdNetwork(failOver2);
			}
		}
	}
	
	
	
	
	
	






	/// <summary>
	/// Always uses the Google Play native ID; Update later picks up the loaded ad through the adMob
	/// flags.
	/// </summary>
	public void RequestNativeAdvanced(){
		adMob.RequestNativeAdvanced (gpNativeAdvancedID);
	}
	
	/// <summary>
	/// Calls RequestNativeAdvanced after two seconds via Invoke, which looks the method up by name.
	/// </summary>
	public void RequestNativeAdvancedDelayed(){
		Invoke("RequestNativeAdvanced", 2.0f);
	}
	
	/// <summary>
	/// Polls the flags AdMob sets when native ads load and clears them, so each loaded ad is copied
	/// once. The app-install flag is cleared before copying, the content flag after.
	/// </summary>
	public void Update() {
		if (adMob.appInstallAdLoaded) {
			adMob.appInstallAdLoaded = false;
			GetAppInstallData();
			
		}
		if (adMob.contentAdLoaded) {
			GetContentAdData();
			adMob.contentAdLoaded = false;

		}
	}
	
	
	
	
	[HideInInspector] public AppInstallThings appInstallAdStorage;
	[HideInInspector] public ContentAdThings contentAdStorage;
	
	[HideInInspector] public NativeAppInstallAd nativeappinstalltemp;
	[HideInInspector] public NativeContentAd nativecontentadtemp;
	
	[HideInInspector] public bool NativeAppInstallAdReady;
	[HideInInspector] public bool NativeContentAdReady;
	
	/// <summary>
	/// Copies the loaded app-install ad's textures and texts into appInstallAdStorage, then sets
	/// NativeAppInstallAdReady; readers should wait for that flag. Nothing here resets it.
	/// </summary>
	public void GetAppInstallData(){
		if (Debug.isDebugBuild)
			Debug.Log ("Geting Data From The AppInstallAd Started:   " + Time.realtimeSinceStartup);

		//GET DATA
		nativeappinstalltemp = adMob.appInstallAd;

		appInstallAdStorage.AdchoicesIcon = nativeappinstalltemp.GetAdChoicesLogoTexture();
		appInstallAdStorage.AllTextures = nativeappinstalltemp.GetImageTextures();
		appInstallAdStorage.AppInstallIcon = nativeappinstalltemp.GetIconTexture();
		appInstallAdStorage.AppInstallHeadLineText = nativeappinstalltemp.GetHeadlineText();
		appInstallAdStorage.AppInstallBodyText = nativeappinstalltemp.GetBodyText();
		appInstallAdStorage.AppInstallCallToAction = nativeappinstalltemp.GetCallToActionText();
		appInstallAdStorage.AppInstallPrice = nativeappinstalltemp.GetPrice();
		appInstallAdStorage.AppInstallStore =	nativeappinstalltemp.GetStore();

		if (Debug.isDebugBuild) {	
			Debug.Log("Geting Data From The Ad Ended:   " + Time.realtimeSinceStartup);
			Debug.Log("All Data Fetched and Loaded, Ready To Transfer. AppInstall Ad");
		}
		NativeAppInstallAdReady = true;
	}
	
	/// <summary>
	/// Same copy pattern for a content ad, filling contentAdStorage and ending with
	/// NativeContentAdReady.
	/// </summary>
	public void GetContentAdData(){
		//GET DATA
		nativecontentadtemp = adMob.contentAd;
		
		if (Debug.isDebugBuild)
			Debug.Log ("Geting Data From The ContentAd Started:   " + Time.realtimeSinceStartup);
		
		
		contentAdStorage.AdChoicesLogo = nativecontentadtemp.GetAdChoicesLogoTexture();
		contentAdStorage.AdvertiserText = nativecontentadtemp.GetAdvertiserText();
		contentAdStorage.BodyText = nativecontentadtemp.GetBodyText();
		contentAdStorage.CallToActionText = nativecontentadtemp.GetCallToActionText();
		contentAdStorage.HeadlineText = nativecontentadtemp.GetHeadlineText();
		contentAdStorage.ImageTextures = nativecontentadtemp.GetImageTextures();
		contentAdStorage.LogoTexture = nativecontentadtemp.GetLogoTexture();
	
		
		if (Debug.isDebugBuild) {
			Debug.Log ("Geting Data From The ContentAd Ended:   " + Time.realtimeSinceStartup);
			Debug.Log ("All Data Fetched and Loaded, Ready To Transfer. ContentAd");
		}
		NativeContentAdReady = true;
	}
}
