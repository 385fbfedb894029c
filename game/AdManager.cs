/*
 * Chooses ad providers for the current store portal and puts them behind one facade for banners,
 * full-screen ads and video ads. Awake reads PortalManager.MyPortal and, for each ad kind, builds
 * an array of provider components from the matching inspector list, adding each one to this
 * GameObject and initialising it with settings held here. The public methods walk those arrays in
 * list order, so earlier entries win when only one ad is shown. Providers read ids back through
 * the static Instance. AdColony availability callbacks come back into CheckAllVideoAdAvailability,
 * which raises a static event only when the combined availability flips.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Per-portal provider lists. Only the three lists matching PortalManager.MyPortal are read, in
	/// Awake, and their order sets display priority.
	/// </summary>
	public AdTypes[] AppleBannerAdTypesArr;
	public AdTypes[] AppleFullScreenAdTypesArr;
	public AdTypes[] AppleVideoAdTypesArr;
	public AdTypes[] PlayBannerAdTypesArr;
	public AdTypes[] PlayFullScreenAdTypesArr;
	public AdTypes[] PlayVideoAdTypesArr;
	public AdTypes[] BazaarBannerAdTypesArr;
	public AdTypes[] BazaarFullScreenAdTypesArr;
	public AdTypes[] BazaarVideoAdTypesArr;
	public AdTypes[] PlayBazaarBannerAdTypesArr;
	public AdTypes[] PlayBazaarFullScreenAdTypesArr;
	public AdTypes[] PlayBazaarVideoAdTypesArr;
	
	/// <summary>
	/// The nested AdMob classes read these through Instance at the moment they create a banner or
	/// request an ad; they are not passed to Init.
	/// </summary>
	public string AppleAdmobBannerId;
	public string AppleAdmobFullScreenId;
	public string AndroidAdmobBannerId;
	public string AndroidAdmobFullScreenId;

	/// <summary>
	/// All four go to Chartboost.init in this order whatever the portal: Android id, Android
	/// signature, Apple id, Apple signature.
	/// </summary>
	public string AppleChartboostAppId;
	public string AppleChartboostAppSignature;
	public string AndroidChartboostAppId;
	public string AndroidChartboostAppSignature;

	/// <summary>
	/// AdColony has one app id per platform but one zone id per portal. AdcolonyVideo.Init picks
	/// the pair for MyPortal, and an empty zone id leaves AdColony unconfigured.
	/// </summary>
	public string AppleAdcolonyAppId;
	public string AppleAdcolonyZoneId;
	public string AndroidAdcolonyAppId;
	public string PlayAdcolonyZoneId;
	public string BazaarAdcolonyZoneId;
	public string PlayBazaarAdcolonyZoneId;

	/// <summary>
	/// Read on every CreateBanner call to place the banner at the top or bottom centre.
	/// </summary>
	public bool BannerOnTop;
	/// <summary>
	/// Only the AdMob providers receive these. TestDevices is applied only when IsTesting is true.
	/// </summary>
	public bool IsTesting;
	public string[] TestDevices;

	public delegate void onVideoAdAvailabilityChange(bool available);
	/// <summary>
	/// Raised from CheckAllVideoAdAvailability with the new combined value, and only when that
	/// value differs from the cached one.
	/// </summary>
	public static event onVideoAdAvailabilityChange OnVideoAdAvailabilityChangeEvent;
	
	public delegate void onVideoAdFinished();
	public static event onVideoAdFinished OnVideoAdFinishedEvent;
	
	/// <summary>
	/// Set in Awake, so the last AdManager to wake wins, and Instance is null before any has woken.
	/// </summary>
	private static AdManager _reference = null;

	private BannerAdInterface[] _bannerAdsArr;
	private FullScreenAdInterface[] _fullScreenAdsArr;
	private VideoAdInterface[] _videoAdsArr;

	/// <summary>
	/// Starts false, so the first time any provider has a video ready, listeners receive true.
	/// </summary>
	private bool _isVideoAdAvailable = false;
	
	public static AdManager Instance
	{
		get
		{
			return _reference;
		}
	}

	void Awake()
	{
		// This must be assigned before the init calls below, because AdcolonyVideo.Init reads its
		// ids through AdManager.Instance.
		_reference = this;

		switch (PortalManager.MyPortal)
		{
			case PortalNames.Apple:
				initBannerAds(AppleBannerAdTypesArr);
				initFullScreenAds(AppleFullScreenAdTypesArr);
				initVideoAds(AppleVideoAdTypesArr);
				break;
			case PortalNames.Play:
				initBannerAds(PlayBannerAdTypesArr);
				initFullScreenAds(PlayFullScreenAdTypesArr);
				initVideoAds(PlayVideoAdTypesArr);
				break;
			case PortalNames.Bazaar:
				initBannerAds(BazaarBannerAdTypesArr);
				initFullScreenAds(BazaarFullScreenAdTypesArr);
				initVideoAds(BazaarVideoAdTypesArr);
				break;
			case PortalNames.PlayBazaar:
				initBannerAds(PlayBazaarBannerAdTypesArr);
				initFullScreenAds(PlayBazaarFullScreenAdTypesArr);
				initVideoAds(PlayBazaarVideoAdTypesArr);
				break;
		}
	}

	/// <summary>
	/// Adds one banner component per listed type, in list order. The AdMob banner gets the testing
	/// flag as args[0] and the device list as args[1].
	/// </summary>
	private void initBannerAds(AdTypes[] types)
	{
		_bannerAdsArr = new BannerAdInterface[types.Length];
		for (int i = 0; i < _bannerAdsArr.Length; i++)
		{
			switch (types[i])
			{
				case AdTypes.Admob:
					_bannerAdsArr[i] = gameObject.AddComponent<AdmobBanner>();
					_bannerAdsArr[i].Init(IsTesting,TestDevices);
					break;
				case AdTypes.iAd:
					_bannerAdsArr[i] = gameObject.AddComponent<iAdBanner>();
					break;
				case AdTypes.Adad:
					_bannerAdsArr[i] = gameObject.AddComponent<AdadBanner>();
					break;
				default:
					Debug.LogError("shouldn't select this type " + types);
					break;
			}
		}
	}
	
	/// <summary>
	/// Same pattern for full-screen providers. Each provider's Init casts its own argument layout,
	/// so the values passed here must match the casts in that provider.
	/// </summary>
	private void initFullScreenAds(AdTypes[] types)
	{
		_fullScreenAdsArr = new FullScreenAdInterface[types.Length];
		for (int i = 0; i < _fullScreenAdsArr.Length; i++)
		{
			switch (types[i])
			{
				case AdTypes.Admob:
					_fullScreenAdsArr[i] = gameObject.AddComponent<AdmobFullScreen>();
					_fullScreenAdsArr[i].Init(IsTesting,TestDevices);
					break;
				case AdTypes.Chartboost:
					_fullScreenAdsArr[i] = gameObject.AddComponent<ChartboostFullScreen>();
					_fullScreenAdsArr[i].Init(AndroidChartboostAppId,AndroidChartboostAppSignature,AppleChartboostAppId,AppleChartboostAppSignature);
					break;
				case AdTypes.iAd:
					_fullScreenAdsArr[i] = gameObject.AddComponent<iAdFullScreen>();
					break;
				default:
					Debug.LogError("shouldn't select this type " + types);
					break;
			}
		}
	}

	/// <summary>
	/// AdColony is the only recognised video type. Its Init takes no arguments and pulls its ids
	/// from this manager.
	/// </summary>
	private void initVideoAds(AdTypes[] types)
	{
		_videoAdsArr = new VideoAdInterface[types.Length];
		for (int i = 0; i < _videoAdsArr.Length; i++)
		{
			switch (types[i])
			{
				case AdTypes.Adcolony:
					_videoAdsArr[i] = gameObject.AddComponent<AdcolonyVideo>();
					_videoAdsArr[i].Init();
					break;
				default:
					Debug.LogError("shouldn't select this type " + types);
					break;
			}
		}
	}
	
	/// <summary>
	/// Forwards the call to every banner provider in the array, not only the first.
	/// </summary>
	public void CreateBanner()
	{
		for (int i = 0; i < _bannerAdsArr.Length; i++)
		{
			_bannerAdsArr[i].CreateBanner();
		}
	}

	public void DestroyBanner()
	{
		for (int i = 0; i < _bannerAdsArr.Length; i++)
		{
			_bannerAdsArr[i].Destroy();
		}
	}

	/// <summary>
	/// Asks each provider with nothing loaded to load an ad, so several can be loading at once.
	/// Providers that already hold an ad are left alone.
	/// </summary>
	public void RequestFullScreenAd()
	{
		foreach (FullScreenAdInterface ad in _fullScreenAdsArr)
		{
			if (ad.IsAvailable() == false)
				ad.Request();
		}
	}

	public bool IsFullScreenAdReady()
	{
		foreach (FullScreenAdInterface ad in _fullScreenAdsArr)
		{
			if (ad.IsAvailable())
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Shows at most one ad: the first provider in list order that reports one loaded. If none is
	/// loaded, nothing happens.
	/// </summary>
	public void DisplayFullScreenAd()
	{
		foreach (FullScreenAdInterface ad in _fullScreenAdsArr)
		{
			if (ad.IsAvailable())
			{
				ad.Display();
				break;
			}
		}
	}

	public bool IsVideoAvailable()
	{
		foreach (VideoAdInterface ad in _videoAdsArr)
		{
			if (ad.IsAvailable())
			{
				return true;
			}
		}

		return false;
	}

	public void DisplayVideoAd()
	{
		DisplayVideoAd(false);
	}
	
	/// <summary>
	/// As with full-screen ads, only the first available provider in list order plays.
	/// </summary>
	public void DisplayVideoAd(bool showCloseButton)
	{
		foreach (VideoAdInterface ad in _videoAdsArr)
		{
			if (ad.IsAvailable())
			{
				ad.Display(showCloseButton);
				break;
			}
		}
	}

	/// <summary>
	/// Recomputes availability over all video providers and compares it with the cached value.
	/// Example: the cache is false and AdColony reports a ready video, so result is true, the cache
	/// becomes true and listeners get true. A later callback while the video is still ready finds
	/// true equal to true and fires nothing.
	/// </summary>
	public void CheckAllVideoAdAvailability()
	{
		bool result = false;
		foreach (VideoAdInterface ad in _videoAdsArr)
		{
			if (ad.IsAvailable())
			{
				result = true;
				break;
			}
		}
		
		if (result != _isVideoAdAvailable)
		{
			_isVideoAdAvailable = result;
			// The null check skips invoking an event that has no subscribers, which would throw.
			if (OnVideoAdAvailabilityChangeEvent != null)
				OnVideoAdAvailabilityChangeEvent(result);
		}
	}

	public class AdmobBanner : MonoBehaviour, BannerAdInterface
	{
		public void Init(params object[] args)
		{
			bool istesting = (bool) args[0];
			if (istesting)
			{
				AdMob.setTestDevices((string[])args[1]);
			}
		}

		public void CreateBanner()
		{
			// Here the Apple id comes before the Android id. A smart-sized banner is centred at
			// the top or bottom, depending on BannerOnTop at the time of the call.
			AdMob.createBanner(AdManager.Instance.AppleAdmobBannerId, AdManager.Instance.AndroidAdmobBannerId,
			                   AdMobBanner.SmartBanner, AdManager.Instance.BannerOnTop ? AdMobLocation.TopCenter : AdMobLocation.BottomCenter);
		}

		public void Destroy()
		{
			AdMob.destroyBanner();
		}
	}

	public class iAdBanner : MonoBehaviour, BannerAdInterface
	{
		public void Init(params object[] args)
		{}
		
		public void CreateBanner()
		{}
		
		public void Destroy()
		{}
	}
	
	public class AdadBanner : MonoBehaviour, BannerAdInterface
	{
		public void Init(params object[] args)
		{}
		
		public void CreateBanner()
		{}
		
		public void Destroy()
		{}
	}

	public class AdmobFullScreen : MonoBehaviour, FullScreenAdInterface
	{
		public void Init(params object[] args)
		{
			bool istesting = (bool) args[0];
			if (istesting)
			{
				AdMob.setTestDevices((string[])args[1]);
			}
		}

		public void Request()
		{
			// The request runs as a coroutine on this component, so it stops if the GameObject is
			// deactivated or destroyed before the delay ends.
			StartCoroutine(iRequest());
		}

		System.Collections.IEnumerator iRequest()
		{
			// Waits half a second of scaled game time, so the wait never ends while Time.timeScale
			// is 0.
			yield return new WaitForSeconds(0.5f);
			// Here the Android id is passed before the Apple id, the reverse of the banner call.
			AdMob.requestInterstital(AdManager.Instance.AndroidAdmobFullScreenId, AdManager.Instance.AppleAdmobFullScreenId);
		}

		public bool IsAvailable()
		{
			return AdMob.isInterstitalReady();
		}

		public void Display()
		{
			AdMob.displayInterstital();
		}
	}
	
	public class ChartboostFullScreen : MonoBehaviour, FullScreenAdInterface
	{
		/// <summary>
		/// Expects four strings in Android id, Android signature, Apple id, Apple signature order,
		/// matching the call in initFullScreenAds. A non-string argument throws on the cast.
		/// </summary>
		public void Init(params object[] args)
		{
			string android_appId = (string) args[0];
			string android_signature = (string) args[1];
			string apple_appId = (string) args[2];
			string apple_signature = (string) args[3];
			Chartboost.init(android_appId, android_signature, apple_appId, apple_signature, true);
		}

		public void Request()
		{
			// Caching, checking and showing all pass the same "None" argument, so they refer to
			// the same cached interstitial.
			Chartboost.cacheInterstitial("None");
		}

		public bool IsAvailable()
		{
			return Chartboost.hasCachedInterstitial("None");
		}

		public void Display()
		{
			Chartboost.showInterstitial("None");
		}
	}
	
	public class iAdFullScreen : MonoBehaviour, FullScreenAdInterface
	{
		private bool _supported = false;

		public void Init(params object[] args)
		{}

		public void Request()
		{}

		public bool IsAvailable()
		{
			if (!_supported)
				return false;
			return false;
		}

		public void Display()
		{}
	}

	public class AdcolonyVideo : MonoBehaviour, VideoAdInterface
	{
		private string _adcolonyAppId;
		private string _adcolonyZoneId;

		/// <summary>
		/// Runs inside AdManager.Awake right after AddComponent, so the ids are set before Unity
		/// calls Start on this component.
		/// </summary>
		public void Init(params object[] args)
		{
			switch (PortalManager.MyPortal)
			{
				case PortalNames.Apple:
					_adcolonyAppId = AdManager.Instance.AppleAdcolonyAppId;
					_adcolonyZoneId = AdManager.Instance.AppleAdcolonyZoneId;
					break;
				case PortalNames.Play:
					_adcolonyAppId = AdManager.Instance.AndroidAdcolonyAppId;
					_adcolonyZoneId = AdManager.Instance.PlayAdcolonyZoneId;
					break;
				case PortalNames.Bazaar:
					_adcolonyAppId = AdManager.Instance.AndroidAdcolonyAppId;
					_adcolonyZoneId = AdManager.Instance.BazaarAdcolonyZoneId;
					break;
				case PortalNames.PlayBazaar:
					_adcolonyAppId = AdManager.Instance.AndroidAdcolonyAppId;
					_adcolonyZoneId = AdManager.Instance.PlayBazaarAdcolonyZoneId;
					break;
			}
		}

		/// <summary>
		/// Configuration waits for Start. By then PortalManager's Awake has set its Instance for
		/// objects loaded with the scene. Without a zone id, nothing is configured or subscribed.
		/// </summary>
		void Start()
		{
			if (!string.IsNullOrEmpty(_adcolonyZoneId))
			{
				AdColony.Configure("version:" + PortalManager.Instance.BundleVersionCode.ToString() + ",store:google",
				                   _adcolonyAppId, new string[] { _adcolonyZoneId });
			
				// OnVideoFinished is assigned and replaces any earlier handler, while the
				// availability callback is added alongside any others.
				AdColony.OnVideoFinished = onFinished;
				AdColony.OnAdAvailabilityChange += onAvailabilityChange;
			}
		}

		public bool IsAvailable()
		{
			return AdColony.IsVideoAvailable(_adcolonyZoneId);
		}

		public void Display(bool showCloseButton)
		{
			AdColony.ShowVideoAd(_adcolonyZoneId);
		}

		private void onFinished(bool ad_was_shown)
		{
			if (OnVideoAdFinishedEvent != null)
				OnVideoAdFinishedEvent();
		}

		/// <summary>
		/// Ignores which zone changed and rechecks every video provider, so the manager's combined
		/// flag stays consistent.
		/// </summary>
		private void onAvailabilityChange(bool available, string zone_id)
		{
			AdManager.Instance.CheckAllVideoAdAvailability();
		}
	}

	public interface BannerAdInterface
	{
		void Init(params object[] args);
		void CreateBanner();
		void Destroy();
	}
	
	public interface FullScreenAdInterface
	{
		void Init(params object[] args);
		void Request();
		bool IsAvailable();
		void Display();
	}
	
	public interface VideoAdInterface
	{
		void Init(params object[] args);
		bool IsAvailable();
		void Display(bool showCloseButton);
	}
}
