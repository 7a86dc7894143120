/*
 * Writes one leaderboard row: rank and score as plain integer text and the name as given, into
 * three Text fields that must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardRowData : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text scoreText;

    public void SetRankData(int rank, string name, int score, bool isPlayer)
    {
        rankText.text = rank.ToString();
        nameText.text = name;
        scoreText.text = score.ToString();
        // The player's own row is marked in yellow.
        nameText.color = isPlayer ? Color.yellow : Color.white;
    }
}
