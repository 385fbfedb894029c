// Stand-ins for the AdMob, Chartboost and AdColony SDKs (not the real SDKs; no ad network is
// reached): a request makes an ad ready, display shows it (prints) and uses it up. AdColony
// zones become available once configured, and a video shown ends in OnVideoFinished(true).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdMobBanner { SmartBanner }
public enum AdMobLocation { TopCenter, BottomCenter }

public static class AdMob
{
	private static bool _interstitialReady;

	public static void setTestDevices(string[] devices) { }

	public static void createBanner(string appleId, string androidId, AdMobBanner type, AdMobLocation location)
	{
		Console.WriteLine("[ad] AdMob banner " + androidId + " at " + location);
	}

	public static void destroyBanner() { Console.WriteLine("[ad] AdMob banner removed"); }

	public static void requestInterstital(string androidId, string appleId) { _interstitialReady = true; }

	public static bool isInterstitalReady() { return _interstitialReady; }

	public static void displayInterstital()
	{
		if (!_interstitialReady)
			return;
		_interstitialReady = false;
		Console.WriteLine("[ad] AdMob full-screen ad shown");
	}

	internal static void Reset() { _interstitialReady = false; }
}

public static class Chartboost
{
	private static readonly HashSet<string> _cached = new HashSet<string>();

	public static void init(string androidAppId, string androidSignature, string appleAppId, string appleSignature, bool shouldRequestInterstitialsInFirstSession) { }

	public static void cacheInterstitial(string location) { _cached.Add(location); }

	public static bool hasCachedInterstitial(string location) { return _cached.Contains(location); }

	public static void showInterstitial(string location)
	{
		if (_cached.Remove(location))
			Console.WriteLine("[ad] Chartboost full-screen ad shown");
	}

	internal static void Reset() { _cached.Clear(); }
}

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);

	public static VideoFinishedDelegate OnVideoFinished;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	private static readonly HashSet<string> _zones = new HashSet<string>();

	// The zones become available on the next frame, as the SDK answers after configuring.
	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		Engine.FrameEnded += announce;
		void announce()
		{
			Engine.FrameEnded -= announce;
			foreach (string zone in zoneIds)
			{
				if (_zones.Add(zone) && OnAdAvailabilityChange != null)
					OnAdAvailabilityChange(true, zone);
			}
		}
	}

	public static bool IsVideoAvailable(string zoneId) { return zoneId != null && _zones.Contains(zoneId); }

	public static void ShowVideoAd(string zoneId)
	{
		Console.WriteLine("[ad] AdColony video played");
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}

	internal static void Reset() { _zones.Clear(); }
}
