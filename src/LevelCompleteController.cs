/*
 * Shows the end-of-level results: on a success it works out the level, health, time and kill
 * bonuses, saves the running totals to PlayerPrefs, and counts each figure up on screen one after
 * another with sounds and coin or skull drops. On a failure it shows the figures kept in static
 * fields from the last success. Start does all of this only when GameConstants.isLevelcomplete is
 * set. The button handlers update level progress and selectedLevel, then hand control to
 * MenuManager to open the next menu.
 */
using UnityEngine;
using UnityEngine.UI;
using KBHTList;
using GameAnalyticsSDK;
using Hyper.ProTutor;

public class LevelCompleteController : MonoBehaviour
{
    // # Variables
    public static int healthPreValue=0;
    /// <summary>
    /// A flat 100 coins for finishing a level, set to 0 when isLevelFail is set; the failure branch
    /// shows this field as it stands.
    /// </summary>
    int levelBonusValue = 100;
    /// <summary>
    /// Starts at -1 because DropCoinAfterDelay increments before indexing, so the first drop goes
    /// to coinDropTargets[0].
    /// </summary>
    int targetIndex = -1;

    public Text LevelBonus;
    public Text helathBonus;
    public Text killBonus;
    public Text timeBonus;
    public Text TotalCoins;
    public Text TotalKills;

    int totalCoins;
    int healthBonusValue;
    int killBonusValue;
    int timeBonusValue;
    int TotalCoinsValue;
    int TotalKillsValue;

    /// <summary>
    /// isFailure chooses between the animated branch and the static replay in Start, and whether
    /// the buttons advance the level; isLevelFail only zeroes the level bonus.
    /// </summary>
    public bool isFailure;

    public AudioSource coinSound;
    public AudioSource killSound;

    public bool isLevelFail;

    public GameObject coinDropObj;
    public GameObject[] coinDropTargets;

    public static int timePreValue;
    public static int killPreValue;

    public GameObject skullDropObj;
    public GameObject skullDropTarget;

    public GameObject homeBtn;

    void Start()
    {
        
        // Nothing on this screen is filled in or animated unless the level-complete flag was set
        // beforehand.
        if (GameConstants.isLevelcomplete)
        {
			if (!isFailure)
			{
                // The home button is only revealed once at least four levels have been recorded as
                // played.
                if (PreferenceManager.getLevelsPlayed() >= 4)
                {
                    homeBtn.SetActive(true);
                }

                Invoke("resumeBgMusic", 2.5f);
                AchievementsManager.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, GameConstants.Distance);
                // Distance is cleared once it has been reported, so the next level counts from
                // zero and the same distance is not added twice.
                GameConstants.Distance = 0;

                //Sets bool to false to avoid carry over the bool to next level 
                GameConstants.isLevelcomplete = false;

                DeatroyHealthBars();

                if (GameConstants.isTutorialMode)
                {
                    // Only tutorial mode gets a health bonus, taken from the player's remaining
                    // health; outside it healthBonusValue stays 0.
                    healthBonusValue = FindObjectOfType<LevelController>().playerInScene.GetComponent<JalriTec.Stats>().health;
                }
                if (FindObjectOfType<LevelController>().MinTime > 0)
                {
                    // The cast drops the fraction, so a MinTime of 45.7 gives a time bonus of 45;
                    // a MinTime of 0 or less leaves the bonus at 0.
                    timeBonusValue =(int) FindObjectOfType<LevelController>().MinTime;
                }
                killBonusValue = GameConstants.playerKillCount;

                // PlayerScore is a running kill total across levels, and TotalKills is kept equal
                // to it: 12 earlier kills plus 3 this level stores 15 in both.
                int prevKillCount = PlayerPrefs.GetInt("PlayerScore", 0);
                PlayerPrefs.SetInt("PlayerScore", prevKillCount + killBonusValue);

                int totlaKillCount = PlayerPrefs.GetInt("PlayerScore", 0);
                PlayerPrefs.SetInt("TotalKills", totlaKillCount);

                if (isLevelFail)
                {
                    levelBonusValue = 0;
                }

                healthPreValue = healthBonusValue;
                timePreValue = timeBonusValue;
                killPreValue = killBonusValue;

                // Kills do not earn coins. For example, health 80, time 45 and level 100 give 225
                // coins, which are added to the saved TotalCoins.
                totalCoins = healthBonusValue + timeBonusValue + levelBonusValue;
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + totalCoins);

                if(totlaKillCount > 0)
                {
                    //Increament Number of Kills in Leaderboard
                    LeaderBoardManager.Instance.OnAddScoreToLeaderBorad(totlaKillCount);
                }
				// Timeline: each ValueTo starts one second after the one before, runs for one
				// second and passes its current value to the named onupdate method; each sound or
				// drop fires 0.3 s after its counter starts.
				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", levelBonusValue, "delay", 1f, "time", 1f, "easetype", iTween.EaseType.linear,
													"onupdatetarget", gameObject, "onupdate", "LevelBonusAnimation"));
                if (levelBonusValue > 0) {
                    Invoke("PlayCoinSound", 1.3f);
                }

				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", healthBonusValue, "delay", 2f, "time", 1f, "easetype", iTween.EaseType.linear,
													"onupdatetarget", gameObject, "onupdate", "healthBonusAnimation"));
                if (healthBonusValue > 0) {
                    // Each coin drop moves the coin to the next target. With health, time and
                    // total all positive they use targets 0, 1 and 2; a skipped bonus moves the
                    // later drops down one index.
                    Invoke("DropCoinAfterDelay", 2.3f);
                    Invoke("PlayCoinSound", 2.3f);
                }
				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", timeBonusValue, "delay", 3f, "time", 1f, "easetype", iTween.EaseType.linear,
													"onupdatetarget", gameObject, "onupdate", "timeBonusAnimation"));
            
                if (timeBonusValue > 0) {
                    Invoke("DropCoinAfterDelay", 3.3f);
                    Invoke("PlayCoinSound", 3.3f);
                }
				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", killBonusValue, "delay", 4f, "time", 1f, "easetype", iTween.EaseType.linear,
													"onupdatetarget", gameObject, "onupdate", "killBonusAnimation"));
                if (killBonusValue > 0) { 
                   Invoke("PlayKillSound", 4.3f);
                }


				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", totalCoins, "delay", 5f, "time", 1f, "easetype", iTween.EaseType.linear,
													   "onupdatetarget", gameObject, "onupdate", "TotalCoinsBonusAnimation"));
                // The total-coins drop and sound are always scheduled, even when totalCoins is 0.
                Invoke("DropCoinAfterDelay", 5.3f);
                Invoke("PlayCoinSound", 5.3f);
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", GameConstants.playerKillCount, "delay", 6f, "time", 1f, "easetype", iTween.EaseType.linear,
													   "onupdatetarget", gameObject, "onupdate", "TotalKillBonusAnimation"));
                
                if (GameConstants.playerKillCount > 0) { 
					Invoke("DropSkull", 6.3f);
					Invoke("PlayKillSound", 6.3f);
				}
                GameConstants.isReload = false;
            }
            else
            {
                // The failure replay shows the level bonus and the static values from the last
                // success, with their total computed the same way as totalCoins.
                LevelBonus.text = levelBonusValue.ToString();
                helathBonus.text = healthPreValue.ToString();
                timeBonus.text = timePreValue.ToString();
                killBonus.text = killPreValue.ToString();
                TotalCoins.text = (levelBonusValue + healthPreValue + timePreValue).ToString();
                TotalKills.text = killPreValue.ToString();
            }
            // Both branches ask for the level-end ad 0.8 s after the screen opens and request
            // cross promotion for the selected level.
            Invoke("showLevelEndWithDelay", 0.8f);
            TGBTapdaqHandler.Instance.ShowCrossPromotionOnNoInventory(GameConstants.selectedLevel);
        }

    }

    public void showLevelEndWithDelay(){
        TGBTapdaqHandler.Instance.ShowLevelEndAd();
    }

    public void resumeBgMusic(){
        FindObjectOfType<MenuManager>().ResumeBgSound();
     }

    public void DropSkull()
    {
       
        LeanTween.move(skullDropObj, skullDropTarget.transform.position, .5f);
    }
    public void DropCoinAfterDelay()
    {
        // Each call advances to the next target before moving, so successive drops land on
        // successive targets.
        targetIndex = targetIndex+1;
        CoinDrop();
    }
    public void CoinDrop()
    {
        LeanTween.move(coinDropObj, coinDropTargets[targetIndex].transform.position, .5f);
    }


    public void PlayCoinSound()
    {
       
        coinSound.Play();
    }

    public void PlayKillSound()
    {
       
        killSound.Play();
    }

    public void LevelBonusAnimation(float value)
    {
        // Tweened values arrive as floats and are rounded for display, so the counter reaches the
        // exact integer on its final update.
        LevelBonus.text = Mathf.RoundToInt(value).ToString();
    }

    public void healthBonusAnimation(float value)
    {
        helathBonus.text = Mathf.RoundToInt(value).ToString();
    }
    public void timeBonusAnimation(float value)
    {
        timeBonus.text = Mathf.RoundToInt(value).ToString();
    }
    public void killBonusAnimation(float value)
    {
        killBonus.text = Mathf.RoundToInt(value).ToString();
    }
    public void TotalCoinsBonusAnimation(float value)
    {
        TotalCoins.text = Mathf.RoundToInt(value).ToString();
    }
    public void TotalKillBonusAnimation(float value)
    {
        TotalKills.text = Mathf.RoundToInt(value).ToString();
    }

    // # Methods
    void Update()
    {	
    }
    public void OnNextBattle()
    {
		GAManager.Instance.LogDesignEvent("Missions:Level" + GameConstants.selectedLevel + ":NextPressed");
        Admanager.Instance.showAd();
        //increment levels complete
        if (!isFailure)
        {
            // The level just played is stored before selectedLevel is increased, so levelsPlayed
            // holds the highest completed level number and never goes down.
            if (GameConstants.selectedLevel>PreferenceManager.getLevelsPlayed())
            {
                PreferenceManager.setLevelsPlayed(GameConstants.selectedLevel);
            }
        }
		// Finishing level 5 switches online mode on, and only when it is not already 1.
		if(PreferenceManager.getIsOnlineMode()!=1 &&(GameConstants.selectedLevel==5))
		PreferenceManager.setIsOnlineMode();
        if (GameConstants.selectedLevel == 1)
        {
            // After level 1, aliveCount is set to 99 for the next match.
            GameConstants.aliveCount = 99;
        }
        
        if (!isFailure)
        {
            // On a failure selectedLevel is left unchanged, so the loading screen replays the same
            // level.
            GameConstants.selectedLevel++;
        }

        if (GameConstants.isTutorialMode)
        {
            FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(false);
        }

        //open next level 
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
        MenuManager.Instance.stopBgSound();
       
    }
    public void onRetry()
    {
        Admanager.Instance.showAd();
        if (GameConstants.isTutorialMode)
        {
            FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(false);
        }
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
        MenuManager.Instance.stopBgSound();
    }
    public void OnMenu()
    {
        Admanager.Instance.showAd();
        FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(false);
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.MAINMENU);
    }

    /// <summary>
    /// Removes every object tagged HealthBars so none of them stay visible over the results screen.
    /// </summary>
    public void DeatroyHealthBars()
    {
        GameObject[] healthBars = GameObject.FindGameObjectsWithTag("HealthBars");
        foreach (GameObject healthBar in healthBars)
        {
            Destroy(healthBar);
        }
    }
    public void OnShowLeaderboard()
    {
        LeaderBoardManager.Instance.OnShowLeaderBoard();
    }

    public void OnShowAchievements()
    {
        LeaderBoardManager.Instance.OnShowAchievements();
    }

    //ShowRateus
    public void OnRateUs()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.RATEUS);
        TGBTapdaqHandler.Instance.CloseMenuAd();
    }
    /// <summary>
    /// Does the same progress and level bookkeeping as OnNextBattle, but opens character selection
    /// and skips the analytics event, the level-1 aliveCount step and stopping the music.
    /// </summary>
    public void OnHomeBtn()
    {
        Admanager.Instance.showAd();
        if (!isFailure)
        {
            if (GameConstants.selectedLevel > PreferenceManager.getLevelsPlayed())
            {
                PreferenceManager.setLevelsPlayed(GameConstants.selectedLevel);
            }
        }
        if (PreferenceManager.getIsOnlineMode() != 1 && (GameConstants.selectedLevel == 5))
            PreferenceManager.setIsOnlineMode();

        if (!isFailure)
        {
            GameConstants.selectedLevel++;
        }

        if (GameConstants.isTutorialMode)
        {
            FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(false);
        }
        //open character selection level 
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
    }
}
