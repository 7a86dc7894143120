/*
 * Closes a battle-royale match: it reads the player's rank and score, adds the score to the saved
 * kill total, awards gems by rank, hides the player and submits the total to the leaderboard. It
 * also logs the match end and schedules the level-end ad. The buttons return to the menu scene or
 * to character selection for another battle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using KBHTList;

public class ResultScreenController : MonoBehaviour
{
    // # Variables
    public Text rankLabel;
    public Text gems;

    int matchScore;
    int previousScore;

    // # Methods
    // Use this for initialization
    void Start() {

        if (!GameConstants.isOffLineMode)
        {
            // The storm shield is only switched off in online matches.
            FindObjectOfType<AreaChange>().stormShield.SetActive(false);
        }
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");

        if (playerObject)
        {
            PlayerController player = playerObject.GetComponent<PlayerController>();
            rankLabel.text = player.playerData.pRank.ToString();
            
            previousScore = PlayerPrefs.GetInt("PlayerScore", 0);
            matchScore = player.playerData.pScore;
            // PlayerScore and TotalKills both become the same running total: 20 earlier kills plus
            // 4 this match stores 24.
            PlayerPrefs.SetInt("PlayerScore", (matchScore + previousScore));
            PlayerPrefs.SetInt("TotalKills", (matchScore + previousScore));

            // The player object is hidden after its data has been read, because the lines below
            // still use that data.
            playerObject.SetActive(false);

            // Gems by rank: 1st +50, 2nd +40, 3rd +30, 4th +20, 5th +10, any other rank +5.
            if (player.playerData.pRank == 1)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 50);
                gems.text = "+50";
            }
            else if (player.playerData.pRank == 2)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 40);
                gems.text = "+40";

            }
            else if (player.playerData.pRank == 3)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 30);

                gems.text = "+30";

            }
            else if (player.playerData.pRank == 4)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 20);

                gems.text = "+20";

            }
            else if (player.playerData.pRank == 5)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 10);

                gems.text = "+10";

            }
            else
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 5);

                gems.text = "+5";

            }
        }
        else
        {
            // With no player found, the rank shows 0 and no gems are given; both scores stay 0.
            rankLabel.text = "0";
        }
		GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "MatchOver", 0);
        Invoke("showLevelEndWithDelay", 0.8f);
        // A total of 0, including when no player was found, is not sent to the leaderboard.
        int playerScore = matchScore + previousScore;
        if (playerScore > 0)
        {
            LeaderBoardManager.Instance.OnAddScoreToLeaderBorad(playerScore);

        }

        TGBTapdaqHandler.Instance.ShowCrossPromotionOnNoInventory(GameConstants.currentBattleCount);

    }

    public void showLevelEndWithDelay(){
        TGBTapdaqHandler.Instance.ShowLevelEndAd();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Admanager.Instance.showAd();

    }
    public void OnBattle()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
        FindObjectOfType<MainMenuManger>().LeaderBoard.SetActive(false);

		GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "NextBattle", 0);
        Admanager.Instance.showAd();
    }

    public void OnShowLeaderboard()
    {
        LeaderBoardManager.Instance.OnShowLeaderBoard();
    }

    public void OnShowAchievements()
    {
        LeaderBoardManager.Instance.OnShowAchievements();
    }

    public void OnRateUs()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.RATEUS);
        TGBTapdaqHandler.Instance.CloseMenuAd();
    }
}
