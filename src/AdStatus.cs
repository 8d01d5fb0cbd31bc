/// <summary>
/// Raised by AdmobManager when an ad has loaded or a new load starts.
/// </summary>
public enum AdStatus
{
    Load,
    Closed
}
