/*
 * Exercises the menu flow: MenuManager's states and the main, mode, level, loading, rate-us,
 * reward, tutorial-over and leaderboard screens. Open saves levels played and gems before loading
 * the Menu scene, because several screens decide from them, and it can press Play to reach
 * character and mode selection. Tests then press buttons through direct calls or SendMessage,
 * advance time through Host, and check the menu state, the active scene, saved preferences, logged
 * analytics events and recorded ad calls.
 */
using System;
using System.IO;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using S = MenuManager.MenuStates;

public class MenuTests : GameTest
{
    static MenuManager Menu => MenuManager.Instance;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// True when the analytics event list holds this exact event string.
    /// </summary>
    static bool Logged(string e) => GameAnalytics.Events.Contains(e);
    /// <summary>
    /// Joins a row's rank, name and score with spaces, e.g. "1 p1 99".
    /// </summary>
    static string Row(LeaderBoardRowData r) => r.rankText.text + " " + r.nameText.text + " " + r.scoreText.text;

    // The Menu scene on saved progress, Play pressed if asked.
    static void Open(int played = 0, int gems = 0, bool play = false)
    {
        // Progress is saved before the scene loads, so the screens read it when they start.
        PreferenceManager.setLevelsPlayed(played);
        PreferenceManager.setGems(gems);
        Host.LoadScene("Menu");
        Host.Frame();
        if (play) { Find<MainMenuController>().OnPlay(); Host.Frame(); }
    }

    [Theory]
    [InlineData(0, true, S.LOADING)]
    [InlineData(4, true, S.LOADING)]
    [InlineData(5, false, S.CHARACTERSELECTION)]
    [InlineData(10, false, S.CHARACTERSELECTION)]
    public void MainMenuPlayOpensLoadingBelowFiveLevelsPlayed(int played, bool tutorial, S opened)
    {
        Open(played);
        // Below five levels played, Play goes straight to loading in tutorial mode; at five or
        // more it opens character selection with tutorial mode off. In both cases the menu ad is
        // closed and the play event is logged.
        Find<MainMenuController>().OnPlay();
        Assert.Equal(opened, Menu.currentState);
        Assert.Equal(tutorial, GameConstants.isTutorialMode);
        Assert.Contains("CloseMenuAd", TGBTapdaqHandler.Instance.Calls);
        Assert.True(Logged("Start:USM:Start:MainMenuPlay"));
    }

    [Fact]
    public void MainMenuOtherButtonsAndMainmenusStart()
    {
        Open();
        // Console output is captured around the achievements call and restored before asserting,
        // so the achievements display can be checked by its text.
        TextWriter console = Console.Out;
        var shown = new StringWriter();
        Console.SetOut(shown);
        Find<MainMenuController>().OnShowAchievements();
        Console.SetOut(console);
        Assert.Contains("Social: achievements", shown.ToString());
        // Mainmenus.onStart switches to the Photon scene within a frame.
        new GameObject().AddComponent<Mainmenus>().onStart();
        Host.Frame();
        Assert.Equal("Photon", Scene);
    }

    [Theory]
    [InlineData("OnCancel")]
    [InlineData("OnContinue")]
    public void PopupOpensOverTheMainMenuWhichStays(string button)
    {
        Open();
        Find<MainMenuController>().OnPopUp();
        Host.Frame();
        Find<PopUpController>().SendMessage(button);
        // Either button returns to the main menu within 3.1 seconds without unloading it; only
        // Continue restarts the background music.
        Host.Run(3.1f);
        Assert.Equal(S.MAINMENU, Menu.currentState);
        Assert.NotNull(Find<MainMenuController>());
        Assert.Equal(button == "OnContinue", Menu.bgSound.isPlaying);
    }

    [Theory]
    [InlineData(50, 50, "Menu")]
    [InlineData(100, 0, "Photon")]
    [InlineData(150, 50, "Photon")]
    public void OnlinePlayCosts100Gems(int gems, int left, string scene)
    {
        // Coins are saved as 30 so that both counters on the mode screen can be checked in one
        // string.
        PlayerPrefs.SetInt("TotalCoins", 30);
        Open(5, gems, play: true);
        var mode = Find<ModeSelectionController>();
        Assert.Equal(gems + " 30", mode.gemsCount.text + " " + mode.CoinsCount.text);
        // Both flags are set so the test can see which ones OnPlay clears.
        GameConstants.isTutorialMode = GameConstants.isOffLineMode = true;
        // Online play costs 100 gems: 150 leaves 50 and 100 leaves 0, and each loads Photon with
        // offline mode off. With 50 the gems screen opens, the gems stay, the Menu scene stays and
        // offline mode stays on. Tutorial mode is cleared in every case.
        mode.OnPlay();
        Assert.Equal(gems < 100, mode.GemsScreen.activeSelf);
        Host.Frame();
        Assert.Equal(left, PreferenceManager.getGems());
        Assert.Equal(scene, Scene);
        Assert.False(GameConstants.isTutorialMode);
        Assert.Equal(gems < 100, GameConstants.isOffLineMode);
    }

    [Fact]
    public void WatchAdRequestsAnAdThenGives100Gems()
    {
        Open(5, 50, play: true);
        var mode = Find<ModeSelectionController>();
        var online = Find<CharacterSelectionController>().OnlineBtn.GetComponent<Button>();
        // The first request shows the unavailable text at once even though the rewarded ad reports
        // ready, and clears it a second later.
        mode.WatchAd();
        Assert.Equal("Ad not Available", mode.AdBtnText.text);
        Assert.True(TapdaqManager.Instance.IsRewardedAdReady());
        Host.Run(1);
        Assert.Equal("", mode.AdBtnText.text);
        // Going back from the mode screen makes the online button clickable again.
        online.interactable = false;
        mode.OnBack();
        Assert.True(online.interactable);
        // The second request pays 100 gems (50 to 150), shown on character selection and on the
        // reward screen, and the rewarded ad is ready again.
        mode.WatchAd();
        Host.Run(1);
        Assert.Equal(150, PreferenceManager.getGems());
        Assert.Equal("150", Find<CharacterSelectionController>().gemsText.text);
        Assert.Equal("+100", Find<RewardScreenController>().gemsText.text);
        Assert.True(TapdaqManager.Instance.IsRewardedAdReady());
        Assert.Equal(-1227, mode.transform.localPosition.y, 0);
        // Across both requests, exactly one cancel event is logged.
        Assert.Single(GameAnalytics.Events.FindAll(e => e == "GetGems:Cancel"));
    }

    [Theory]
    [InlineData(0, 1, true)]
    [InlineData(0, 2, false)]
    [InlineData(9, 10, true)]
    [InlineData(10, 11, true)]
    [InlineData(11, 11, true)]
    public void LevelSelectionUnlocksPlayedLevelsAndInfinityAtTen(int played, int level, bool loads)
    {
        Open(played);
        Menu.LoadMenu(S.LEVELSELECTION);
        Host.Frame();
        var levels = Find<LevelSelectionController>();
        // Eleven buttons: index i is unlocked, with its number shown, when i ≤ played, so 0 played
        // unlocks only the first.
        for (int i = 0; i < 11; i++)
        {
            Assert.Equal(i > played, levels.lockBtn[i].activeSelf);
            Assert.Equal(i <= played, levels.lvlNum[i].activeSelf);
        }
        // The highlight sprite sits on button min(played, 10), the last unlocked one, and infinity
        // appears from 10 played.
        Assert.Same(levels.selectedSprit, levels.lockBtn[Math.Min(played, 10)].GetComponentInParent<Image>().sprite);
        Assert.Equal(played >= 10, levels.InfinityTest.activeSelf);
        // Levels are numbered from 1, so level n loads when n ≤ played + 1. With 0 played, level 1
        // loads TutorialMode, while level 2 leaves selectedLevel at 1 and the Menu scene open;
        // level 11 loads at 10 and at 11 played.
        levels.SelectedLvl(level);
        Host.Frame();
        Assert.Equal(loads ? level : 1, GameConstants.selectedLevel);
        Assert.Equal(loads ? "TutorialMode" : "Menu", Scene);
    }

    [Fact]
    public void InfinityStartsAfterTheLevelsPlayed()
    {
        Open(10);
        Menu.LoadMenu(S.LEVELSELECTION);
        Host.Frame();
        // Infinity picks level 11, one past the ten levels, and opens loading.
        Find<LevelSelectionController>().OnInfinite();
        Assert.Equal(11, GameConstants.selectedLevel);
        Assert.Equal(S.LOADING, Menu.currentState);
    }

    [Theory]
    [InlineData(true, false, 3, "OffLineMode", false, 8)]
    [InlineData(false, true, 4, "TutorialMode", false, 5)]
    [InlineData(false, false, 5, "TutorialMode", true, 8)]
    public void LoadingLoadsTheSceneAndLevel(bool offline, bool tutorial, int played, string scene, bool sound, int level)
    {
        Open(played);
        // Offline loads OffLineMode with no sound and keeps level 8. Tutorial mode at 4 played
        // loads TutorialMode and resets the level to played + 1 = 5. With neither flag, at 5
        // played, it loads TutorialMode with sound and keeps level 8.
        GameConstants.isOffLineMode = offline;
        GameConstants.isTutorialMode = tutorial;
        GameConstants.selectedLevel = 8;
        Menu.LoadMenu(S.LOADING);
        Host.Frame();
        Assert.Equal(scene, Scene);
        Assert.Equal(sound, Find<LoadingController>().sound.isPlaying);
        Assert.Equal(level, GameConstants.selectedLevel);
    }

    [Theory]
    [InlineData("OnYes", "market://details?id=com.game.app")]
    [InlineData("OnMayBe", "")]
    [InlineData("OnDontShow", "")]
    public void RateUsButtonsGoBack(string button, string url)
    {
        Open();
        Find<MainMenuController>().OnRateUs();
        Host.Frame();
        Assert.Equal(S.RATEUS, Menu.currentState);
        // Every button returns to the main menu; only Yes opens a URL, which
        // Application.OpenedURLs records.
        Find<RateUsController>().SendMessage(button);
        Assert.Equal(S.MAINMENU, Menu.currentState);
        Assert.Equal(url, string.Concat(Application.OpenedURLs));
    }

    [Theory]
    [InlineData("GemsIAP", "+1000")]
    [InlineData("WatchAdd", "+100")]
    public void RewardScreenShowsGemsGiven(string flag, string text)
    {
        Open();
        // The flag picks the reward text, +1000 for GemsIAP and +100 for WatchAdd; showing the
        // screen resets the flag to 0, and thanks closes it.
        PlayerPrefs.SetInt(flag, 1);
        Menu.LoadRewardScreen();
        Host.Frame();
        Assert.Equal(text, Find<RewardScreenController>().gemsText.text);
        Assert.Equal(0, PlayerPrefs.GetInt(flag));
        Find<RewardScreenController>().onThanks();
        Host.Frame();
        Assert.Null(Find<RewardScreenController>());
    }

    [Theory]
    [InlineData(false, 0, "Tutorial1Next")]
    [InlineData(true, 1, "Tutorial2Next")]
    public void TutorialOverLogsAndOpensLoading(bool done, int shooting, string next)
    {
        Open();
        // The tutorial-end event is logged at start only for a player who has been through the
        // tutorial.
        PreferenceManager.HasBeenThroughTutorial = done;
        // ShootingTutorial chooses the next event: 0 logs Tutorial1Next and 1 logs Tutorial2Next.
        PlayerPrefs.SetInt("ShootingTutorial", shooting);
        var over = new GameObject().AddComponent<TutorialOverController>();
        Host.Frame();
        Assert.Equal(done, Logged("Start:USM:Start:Tutorial2End"));
        // Next shows an ad and opens loading about two seconds later, between 1.9 and 2.0.
        over.OnNext();
        Assert.Contains("ShowAd", TGBTapdaqHandler.Instance.Calls);
        Assert.True(Logged("Start:USM:Start:" + next));
        Host.Run(1.9f);
        Assert.Equal(S.MAINMENU, Menu.currentState);
        Host.Run(0.1f);
        Assert.Equal(S.LOADING, Menu.currentState);
    }

    [Fact]
    public void LeaderBoardLoadsThenFillsRowsByRank()
    {
        // Six platform scores, p1 to p6, running from 99 down to 94.
        for (int i = 1; i <= 6; i++) Social.AddScoreForTest(LeaderBoardManager.LeaderBoardID, "p" + i, 100 - i);
        Open(play: true);
        var manager = LeaderBoardManager.Instance;
        Host.Frame();
        manager.isLeaderBoardReady = false; // the platform's scores are not in yet
        var panel = Find<TutorialScript>().LeaderBoard;
        panel.SetActive(true);
        var board = panel.GetComponent<LeaderBoardController>();
        Host.Frame();
        // While loading, the body is hidden and the text cycles "Loading.", "..", "..." and then
        // "." again, once a second.
        Assert.False(board.LeaderBoardBody.activeSelf);
        foreach (string dots in new[] { ".", "..", "...", "." })
        {
            Host.Run(1);
            Assert.Equal("Loading" + dots, board.LoadingLB.text);
        }
        // Adding the player's 50 finishes the load within a second. All six scores rank above it,
        // so the player is rank 7, shown in the fifth row in yellow.
        manager.OnAddScoreToLeaderBorad(50);
        Host.Run(1);
        Assert.Equal("", board.LoadingLB.text);
        Assert.True(board.LeaderBoardBody.activeSelf);
        LeaderBoardRowData[] rows = board.LBData.dataRows;
        Assert.Equal("1 p1 99", Row(rows[0]));
        Assert.Equal("7 Player 50", Row(rows[4]));
        Assert.True(rows[4].nameText.color == Color.yellow);
    }

    [Fact]
    public void BackReturnsThroughScreensLeft()
    {
        Open(5, play: true);
        // Playing offline opens level selection in tutorial mode, and its Back returns to
        // character selection.
        Find<ModeSelectionController>().OnPlayOffline();
        Host.Frame();
        Assert.Equal(S.LEVELSELECTION, Menu.currentState);
        Assert.True(GameConstants.isTutorialMode);
        Find<LevelSelectionController>().OnBack();
        Assert.Equal(S.CHARACTERSELECTION, Menu.currentState);
        // Two more Backs reach the main menu, leaving only one screen under the menu manager.
        Menu.OnBack();
        Menu.OnBack();
        Host.Frame();
        Assert.Equal(S.MAINMENU, Menu.currentState);
        Assert.Equal(1, Menu.transform.childCount);
    }
}
