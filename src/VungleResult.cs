/// <summary>
/// A Vungle ad's result; nothing starts Vungle yet.
/// </summary>
public class VungleResult
{
}
