/// <summary>
/// Data carried from the menus into a level.
/// </summary>
public static class StaticGameData
{
    /// <summary>
    /// Index of the chosen level; -1 means none.
    /// </summary>
    public static int sCurrentLevel = -1;
}
