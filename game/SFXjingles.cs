/// <summary>
/// Indexes into AudioManager's clips for the jingles.
/// </summary>
public enum SFXjingles
{
    RateAward = 9
}
