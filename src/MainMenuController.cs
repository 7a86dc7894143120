/*
 * Handles the main menu buttons, opening other menus through MenuManager and closing the menu ad
 * when play or rate-us is chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hyper.ProTutor;
using GameAnalyticsSDK;

public class MainMenuController : MonoBehaviour
{
    // # Methods

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void OnPlay()
    {
        // Players with five or more levels played go to character selection in normal mode; others
        // go straight to loading in tutorial mode, which LoadingController uses to pick the scene.
        if (PreferenceManager.getLevelsPlayed()>=5)
        {
            MenuManager.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
            GameConstants.isTutorialMode = false;
        }
        else
        {
            MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
            GameConstants.isTutorialMode = true;
        }
        TGBTapdaqHandler.Instance.CloseMenuAd();
		GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "MainMenuPlay", 0);
    }

    public void OnRemoveAds()
    {
    }

    //ShowRateus
    public void OnRateUs()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.RATEUS);
        TGBTapdaqHandler.Instance.CloseMenuAd();
    }

    public void OnPopUp()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.POPUP);
    }

    public void OnShowAchievements()
    {
        LeaderBoardManager.Instance.OnShowAchievements();
    }
}
