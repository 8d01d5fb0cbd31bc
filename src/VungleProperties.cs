using System;

/// <summary>
/// Vungle settings; nothing starts Vungle yet.
/// </summary>
[Serializable]
public class VungleProperties
{
}
