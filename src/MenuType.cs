/// <summary>
/// Menu screens; Scene.Build makes one panel for each value and shows only Main at the start.
/// </summary>
public enum MenuType
{
    Main,
    Shop,
    Hint,
    Sound,
    Settings,
    Pause
}
