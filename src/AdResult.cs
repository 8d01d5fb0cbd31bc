/// <summary>
/// What an AdMob ad reports, as AdmobEventManager passes it on.
/// </summary>
public enum AdResult
{
    Reward,
    Closed,
    Failed,
    Start,
    LeaveApp,
    Opening,
    Loaded
}
