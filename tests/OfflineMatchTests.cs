/*
 * Drives the offline, tutorial and online scenes from the menu through simulated frames and checks
 * the match lifecycle: spawning, kill and enemy counters, rank, the death popup, the result
 * screen, gem rewards, saved score and background music. Play loads the scenes and caches the menu
 * manager, its result screen and the tagged player in fields that Kill, Die and the tests read
 * afterwards, so Play must run before either of them. Die chains Play and Kill so the popup
 * appears after a chosen number of kills. Across the tests, rank is the bots still alive plus one:
 * with ten bots, dying after 7 kills leaves 3 bots, so the rank is 4.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OfflineMatchTests : GameTest
{
    /// <summary>
    /// Set by Play and reused by Kill, Die and the assertions; they refer to the objects of the
    /// most recently loaded scene.
    /// </summary>
    GameObject player;
    MainMenuManger menu;
    ResultScreenController result;

    // From the menu into a game scene, then some seconds of play (the offline match starts at 2 s).
    void Play(string scene, float seconds)
    {
        Host.LoadScene("Menu");
        Host.Frame();
        if (scene == "TutorialMode") Find<MainMenuController>().OnPlay(); // a mission from Play
        else Host.LoadScene(scene);
        Host.Run(seconds);
        menu = Find<MainMenuManger>();
        // The result screen is a component on the leaderboard object, so it can only be fetched
        // after the menu manager is found in the new scene.
        result = menu.LeaderBoard.GetComponent<ResultScreenController>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // The player kills some of the scene's bots, then a second passes for the counters.
    void Kill(int count)
    {
        // Skipping dead bots lets repeated calls reach new bots, so Kill(7) then Kill(3) clears
        // all ten. Take asks for at most count bots, and fewer are hit if fewer are alive. Passing
        // the player as the hitter is what the kill counter credits, as the killCount checks
        // expect.
        foreach (GameObject bot in GameObject.FindGameObjectsWithTag("Enemy").Where(b => !b.GetComponent<AiController>().isDead).Take(count))
            bot.GetComponent<AiController>().GetHit(1, 100, player);
        Host.Run(1f);
    }

    // The player dies after some kills: the death popup opens.
    PopUpController Die(string scene, int kills)
    {
        Play(scene, 2.1f);
        Kill(kills);
        // The player's own death passes no hitter, so it adds to no one's kills.
        player.GetComponent<AiController>().GetHit(1, 100, null);
        // One frame is enough for the death popup to exist.
        Host.Frame();
        return Find<PopUpController>();
    }

    [Fact]
    public void OfflineMatchRunsUntilNoEnemyIsLeft()
    {
        // Choosing character 2 is what makes the spawned player's name start with Soldier below.
        PreferenceManager.SelectedCharacter = 2;
        // Stopping at 1.9 s, just before the match starts, lets the spawn wiring be checked while
        // the player's input is still not local.
        Play("OffLineMode", 1.9f);
        OffLineModeController match = Find<OffLineModeController>();
        Assert.StartsWith("Soldier", player.name);
        Assert.Equal(match.playerPosition.position, player.transform.position);
        Assert.Same(player.transform, match.smoothFollow2.target);
        Assert.Same(player, match.miniMap.Target);
        Assert.Same(player.GetComponent<InventoryGunController>(), menu.gunController);
        Assert.False(player.GetComponent<PlayerInputController>().isLocal);
        // Crossing the 2 s start is what turns the player's input local.
        Host.Run(0.2f);
        Assert.True(player.GetComponent<PlayerInputController>().isLocal);
        Assert.True(GameConstants.isOffLineMode);
        Assert.False(GameConstants.sandBoxMode);
        Assert.Equal("10", match.enemyCount.text);

        // Ten bots minus 7 kills leaves 3, and the player is ranked behind them at 4.
        Kill(7);
        Assert.Equal("3", match.enemyCount.text);
        Assert.Equal("7", match.killCount.text);
        Assert.Equal(4, player.GetComponent<PlayerController>().playerData.pRank);
        // The last three kills end the match: the HUD hides, the leaderboard shows, and the
        // surviving player ranks 1.
        Kill(3);
        Assert.Equal("0", match.enemyCount.text);
        Assert.False(menu.hud.activeSelf);
        Assert.True(menu.LeaderBoard.activeSelf);
        Assert.Equal("1", result.rankLabel.text);
    }

    [Fact]
    public void OnlineButtonWithoutNetworkStartsTheOfflineMatchForNoGems()
    {
        // With no network, the online Play button falls back to the offline scene.
        Application.internetReachability = NetworkReachability.NotReachable;
        // With no levels played, main menu Play leads to a mission instead (the TutorialMode path
        // in Play), so five levels are set here to reach mode selection.
        PreferenceManager.setLevelsPlayed(5);
        PreferenceManager.setGems(150);
        Host.LoadScene("Menu");
        Host.Frame();
        Find<MainMenuController>().OnPlay();
        Host.Frame();
        Find<ModeSelectionController>().OnPlay();
        Host.Run(2.1f);
        Assert.Equal("OffLineMode", SceneManager.GetActiveScene().name);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Enemy").Length);
        // The fallback charges nothing, so the 150 gems are unchanged.
        Assert.Equal(150, PreferenceManager.getGems());
        menu = Find<MainMenuManger>();
        player = GameObject.FindGameObjectWithTag("Player");
        Kill(10);
        Assert.True(menu.LeaderBoard.activeSelf);
        // Winning at rank 1 shows a reward of +50.
        Assert.Equal("+50", menu.LeaderBoard.GetComponent<ResultScreenController>().gems.text);
    }

    [Fact]
    public void ResultSavesScoreHidesPlayerAndShowsAdLater()
    {
        // A stored score of 40 plus this match's 7 kills is the 47 checked below for both the
        // score and the total kills.
        PlayerPrefs.SetInt("PlayerScore", 40);
        Die("OffLineMode", 7).OnContinueOffLine();
        Host.Frame();
        Assert.Equal("4", result.rankLabel.text);
        Assert.Equal(47, PlayerPrefs.GetInt("PlayerScore"));
        Assert.Equal(47, PlayerPrefs.GetInt("TotalKills"));
        Assert.False(player.activeSelf);
        // The callback reads the top entry of the TotalKills board, which should hold the new
        // total.
        Social.LoadScores("TotalKills", scores => Assert.Equal(47, scores[0].value));
        // The level-end ad is delayed: it has not been called right after the result opens, but it
        // has been within 0.8 s.
        Assert.DoesNotContain("ShowLevelEndAd", TGBTapdaqHandler.Instance.Calls);
        Host.Run(0.8f);
        Assert.Contains("ShowLevelEndAd", TGBTapdaqHandler.Instance.Calls);
        // The leaderboard and achievements handlers are only run here to show that they complete;
        // rate-us is the one with a checked effect.
        result.OnShowLeaderboard();
        result.OnShowAchievements();
        result.OnRateUs();
        Assert.Equal(MenuManager.MenuStates.RATEUS, MenuManager.Instance.currentState);
        result.OnMenu();
        Host.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(2, "+40", 140)]
    [InlineData(3, "+30", 130)]
    [InlineData(4, "+20", 120)]
    [InlineData(5, "+10", 110)]
    [InlineData(9, "+5", 105)]
    public void GemsGoByRank(int rank, string shown, int gems)
    {
        PreferenceManager.setGems(100);
        // Because rank is the bots left plus one, 11 - rank kills give that rank: rank 3 needs 8
        // kills, which leaves 2 bots.
        Die("OffLineMode", 11 - rank).OnContinueOffLine();
        Host.Frame();
        Assert.Equal(shown, result.gems.text);
        // Gems start at 100, so each expected total is 100 plus the shown reward, e.g. 100 + 30 =
        // 130 at rank 3.
        Assert.Equal(gems, PreferenceManager.getGems());
    }

    [Fact]
    public void MatchCompletesOnlyOnce()
    {
        Play("OffLineMode", 2.1f);
        Kill(10);
        // After the match has ended, Battle leaves for character selection, and three more seconds
        // of zero enemies must not bring the leaderboard back.
        result.OnBattle();
        Host.Run(3f);
        Assert.Equal(MenuManager.MenuStates.CHARACTERSELECTION, MenuManager.Instance.currentState);
        Assert.False(menu.LeaderBoard.activeSelf);
    }

    [Fact]
    public void OnlineResultWithNoPlayerShowsRankZeroGrantsNothingAndHidesStorm()
    {
        // 13 s is long enough for the storm shield to be up.
        Play("Photon", 13f);
        AreaChange storm = Find<AreaChange>();
        Assert.True(storm.stormShield.activeSelf);
        // With the player destroyed before GameComplete, the result has no player to rank: rank 0,
        // no gems, no saved score, no leaderboard entry, and the storm shield is hidden.
        Object.Destroy(player);
        Host.Frame();
        menu.GameComplete();
        Host.Frame();
        Assert.Equal("0", result.rankLabel.text);
        Assert.Equal(0, PreferenceManager.getGems());
        Assert.False(PlayerPrefs.HasKey("PlayerScore"));
        // Passing Assert.Empty as the callback checks that no TotalKills score was posted.
        Social.LoadScores("TotalKills", Assert.Empty);
        Assert.False(storm.stormShield.activeSelf);
    }

    // Cancel first, or Continue straight away: either way the popup has slid out as the next screen shows.
    [Theory]
    [InlineData("OffLineMode", "OnCancelOffLine", "OnContinueOffLine", true)]
    [InlineData("Photon", "OnCancel", "OnContinue", true)]
    [InlineData("TutorialMode", null, "OnContinueTutorialMode", false)]
    [InlineData("OffLineMode", null, "OnContinueOffLine", false)]
    [InlineData("Photon", null, "OnContinue", false)]
    public void DeathPopupSlidesOutThenLeadsToResult(string scene, string slide, string next, bool silent)
    {
        // The player dies with no kills.
        PopUpController popup = Die(scene, 0);
        AudioSource music = MenuManager.Instance.bgSound;
        // The slide step is Cancel first; with null the test goes straight to Continue.
        if (slide != null)
        {
            popup.SendMessage(slide);
            Host.Run(1f);
            // The popup's slid-out x is -2068, compared to two decimals.
            Assert.Equal(-2068f, popup.transform.localPosition.x, 2);
            Assert.False(menu.hud.activeSelf);
            // silent is true for the Cancel-first cases: there the music is already off once the
            // popup has slid out.
            Assert.Equal(silent, !music.isPlaying);
        }
        popup.SendMessage(next);
        Host.Run(1f);
        Assert.Equal(-2068f, popup.transform.localPosition.x, 2);
        // The tutorial ends in the level-fail menu state; the other scenes show the leaderboard.
        Assert.True(scene == "TutorialMode" ? MenuManager.Instance.currentState == MenuManager.MenuStates.LEVELFAIL : menu.LeaderBoard.activeSelf);
        // In the silent cases the music stays off 2.9 s after Continue and is back by 3.1 s; in
        // the others it never stops.
        Host.Run(1.9f);
        Assert.Equal(silent, !music.isPlaying);
        Host.Run(0.2f);
        Assert.True(music.isPlaying);
    }
}
