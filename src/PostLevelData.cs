/// <summary>
/// Results of the last level, carried back to the stage map and the rank screen.
/// </summary>
public static class PostLevelData
{
    /// <summary>
    /// Bit i is set by NewStar(i): 0 completed, 1 collected all, 2 on time, 3 special star, 4 clean
    /// finish.
    /// </summary>
    public static int sNewEarnedFlags = 0;

    /// <summary>
    /// The level unlocked by the last win; -1 means none.
    /// </summary>
    public static int sNextLevel = -1;

    /// <summary>
    /// Newly earned stars not yet counted on the rank screen.
    /// </summary>
    public static int sStarToAdd = 0;

    public static void NewStar( int starIndex )
    {
        sNewEarnedFlags |= 1 << starIndex;
        ++sStarToAdd;
    }

    public static void SelectNextLevel( int level )
    {
        sNextLevel = level;
    }
}
