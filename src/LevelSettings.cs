/*
 * Holds the level's map rectangle and leaderboard IDs, sets instance in its constructor and
 * outlines the rectangle in the scene view.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    static public LevelSettings instance { get; private set; }

    public Rect mMapRange;
    public string mGPGSLeaderboardID;
    public string mGameCenterLeaderboardID;

    public LevelSettings()
    {
        instance = this;
    }

    void OnDrawGizmos()
    {
        Vector3 center = mMapRange.center;
        Vector3 size = mMapRange.size;

        Gizmos.DrawWireCube(center, size);
    }
}
