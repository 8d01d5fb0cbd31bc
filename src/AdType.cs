/// <summary>
/// The network that showed the last rewarded video.
/// </summary>
public enum AdType
{
    None,
    Unity,
    Admob
}
