/// <summary>
/// An ad network's manager, as AdManager waits for it to start.
/// </summary>
public interface IAdManager
{
    bool IsInitialized { get; }
}
