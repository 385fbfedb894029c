/*
 * Holds the build's store-portal settings and the actions that depend on them. The static MyPortal
 * selects the portal and is also read by the ad and store managers. The other settings are
 * inspector fields reached through the static Instance set in Awake. The methods build
 * portal-specific links for the publisher and rating pages and decide whether the game counts as
 * released.
 */
using System;
using UnityEngine;

public class PortalManager : MonoBehaviour
{

    public delegate void onPointsChange(int newPoints);
    public string IOSFreeId = "iOS id";
    public string IOSPaidId = "iOS paid id";
	public string FacebookPage;
    public string AppleBundleIdentifier = "com.Company.EnglishProductName";
    public string EnglishBundleIdentifier = "com.Company.EnglishProductName";
    public string PersianBundleIdentifier = "com.Company.PersianProductName";
	public string iOSDeveloperName = "name";
	public string AndroidPublisherName = "name";
	public string BazaarDeveloperId = "id";

    /// <summary>
    /// Static, so it is not an inspector field. Its initializer fixes the portal for the whole
    /// build and for every switch on it.
    /// </summary>
    public static PortalNames MyPortal = PortalNames.PlayBazaar;
    /// <summary>
    /// Also used as the Soomla asset version and inside the AdColony configuration string.
    /// </summary>
    public int BundleVersionCode = 100;
	/// <summary>
	/// Compared in IsGameReleased against whole days since DateTime's zero point.
	/// </summary>
	public int AppleReleaseDay = 730000;
	public bool IsPaidVersion = false;
	public bool IsBazaarReleasedVersion;
	public bool IsReleasedTest;

	private static PortalManager _reference;
	
	public static PortalManager Instance
	{
		get
		{
			return _reference;
		}
	}

    void Awake()
    {
        _reference = this;
    }

    public string GetIOSId()
    {
		return IsPaidVersion ? IOSPaidId : IOSFreeId; 
    }

    /// <summary>
    /// Builds the publisher page link for the current portal. Play and PlayBazaar use the same
    /// market search.
    /// </summary>
    public void OpenMoreGames()
    {
        string url = null;
        switch (MyPortal)
        {
			case PortalNames.Apple:
				url = "itms-apps://itunes.com/apps/" + iOSDeveloperName;
				break;
			case PortalNames.Play:
				url = "market://search?q=pub:\"" + AndroidPublisherName + "\"";
				break;
			case PortalNames.Bazaar:
				url = "bazaar://collection?slug=by_author&aid=" + BazaarDeveloperId;
				break;
			case PortalNames.PlayBazaar:
				url = "market://search?q=pub:\"" + AndroidPublisherName + "\"";
				break;
        }
        
        Application.OpenURL(url);
    }

    /// <summary>
    /// Play uses the English bundle id. Bazaar and PlayBazaar use the Persian one, through the web
    /// link and the market scheme respectively.
    /// </summary>
    public void OpenRatePage()
    {
        switch (MyPortal)
        {
            case PortalNames.Apple:
                break;
            case PortalNames.Play:
				Application.OpenURL("market://details?id=" + EnglishBundleIdentifier);
                break;
            case PortalNames.Bazaar:
				Application.OpenURL("http://cafebazaar.ir/app/" + PersianBundleIdentifier);
				break;
			case PortalNames.PlayBazaar:
				Application.OpenURL("market://details?id=" + PersianBundleIdentifier);
				break;
        }
    }

	public void OpenFacebookPage()
	{
		Application.OpenURL(FacebookPage);
	}

    /// <summary>
    /// In the editor, IsReleasedTest decides. Bazaar builds use IsBazaarReleasedVersion, and any
    /// portal other than Apple or Bazaar counts as released. On Apple, local Ticks divided by
    /// TicksPerDay gives truncated whole days since year 1, compared against AppleReleaseDay.
    /// Example: a Ticks value of 5 × TicksPerDay + 1 gives 5, which counts as released only when
    /// AppleReleaseDay is 4 or less.
    /// </summary>
    public bool IsGameReleased()
    {
        //release query
        if (Application.isEditor)
			return IsReleasedTest;
		else if (MyPortal == PortalNames.Apple)
			return (int)(DateTime.Now.Ticks/TimeSpan.TicksPerDay) > AppleReleaseDay;
		else if (MyPortal == PortalNames.Bazaar)
			return IsBazaarReleasedVersion;
        else
            return true;
    }
}
