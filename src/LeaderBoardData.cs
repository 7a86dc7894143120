using UnityEngine;

/// <summary>
/// The rows of the leaderboard screen, top rank first.
/// </summary>
public class LeaderBoardData : MonoBehaviour
{
    public LeaderBoardRowData[] dataRows;
}
