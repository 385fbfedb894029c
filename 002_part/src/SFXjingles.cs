/// <summary>
/// Indexes into AudioManager's clips for the jingles; UI_Manager plays 9 for the same reward.
/// </summary>
public enum SFXjingles
{
    RateAward = 9
}
