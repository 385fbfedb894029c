/// <summary>
/// The ad networks AdManager can pick from its inspector arrays.
/// </summary>
public enum AdTypes
{
    Admob, iAd, Adad, Chartboost, Adcolony
}
