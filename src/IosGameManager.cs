/*
 * Holds the leaderboard id that the iOS leaderboard screen reads from this object.
 */
using UnityEngine;

public class IosGameManager : MonoBehaviour
{
    public string LeaderboardId = "com.talbenor.slithercolors.bestscore";
}
