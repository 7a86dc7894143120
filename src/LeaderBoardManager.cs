/*
 * Loads the TotalKills scores from Unity's Social API at start and again after each reported
 * score, with isLeaderBoardReady false until each load answers. assignData then writes each loaded
 * score into the scene's LeaderBoardController. The local user's own row uses their user name, and
 * every other row uses the raw user ID.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The platform's kill leaderboard: loads its scores, fills the leaderboard screen and reports new totals.
/// </summary>
public class LeaderBoardManager : SingeltonBase<LeaderBoardManager>
{
    public const string LeaderBoardID = "TotalKills";

    public bool isLeaderBoardReady;

    /// <summary>
    /// Empty until the first load answers, so assignData called before then writes no rows.
    /// </summary>
    private IScore[] scores = new IScore[0];

    void Start()
    {
        LoadScores();
    }

    private void LoadScores()
    {
        isLeaderBoardReady = false;
        Social.LoadScores(LeaderBoardID, loaded =>
        {
            scores = loaded;
            isLeaderBoardReady = true;
        });
    }

    public void assignData()
    {
        // Expects a LeaderBoardController in the scene whenever there are scores to write.
        LeaderBoardController board = FindObjectOfType<LeaderBoardController>();
        foreach (IScore score in scores)
        {
            if (score.userID == Social.localUser.id)
            {
                board.setPlayerDataInRow(score.rank, Social.localUser.userName, (int)score.value);
            }
            else
            {
                board.setUserData(score.rank, score.userID, (int)score.value);
            }
        }
    }

    public void OnAddScoreToLeaderBorad(int score)
    {
        // Reloads the scores whether the report succeeded or not.
        Social.ReportScore(score, LeaderBoardID, success => LoadScores());
    }

    public void OnShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    public void OnShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
