/*
 * Exercises missions in the TutorialMode scene: start-up of a built level, the boat ending,
 * progressive levels from 11 on, the level tally, death and failure, escape points and the tally
 * buttons. Mission saves levels played, picks the level and turns tutorial mode on before loading
 * Menu and then TutorialMode, and returns the LevelController. KillEnemies ends a fight by hitting
 * every Enemy-tagged bot with 999 bullet damage, and WinLevel1 chains both into a won level 1
 * whose tally is showing. Tests advance time through Host and check the menu state, saved
 * preferences and social progress.
 */
using System.Linq;
using JalriTec;
using UnityEngine;
using Xunit;
using S = MenuManager.MenuStates;

public class MissionTests : GameTest
{
    static S MenuState => MenuManager.Instance.currentState;

    static LevelController Mission(int level, int played = 0)
    {
        PreferenceManager.setLevelsPlayed(played);
        GameConstants.selectedLevel = level;
        GameConstants.isTutorialMode = true;
        Host.LoadScene("Menu"); // its managers stay for the mission
        Host.LoadScene("TutorialMode");
        return Find<LevelController>();
    }

    static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    static void KillEnemies()
    {
        // Each bot is hit once with 999, far above the 120 health of the strongest enemies checked
        // here.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            enemy.GetComponent<AiController>().EnemyHitWithBullet(Player, 999);
    }

    [Theory]
    [InlineData(1, 0, false, false, false, 1f)]
    [InlineData(3, 2, false, false, false, 0.7f)]
    [InlineData(4, 5, true, false, true, 1f)]
    [InlineData(7, 6, true, true, true, 1f)]
    public void BuiltMissionStartsAndCompletesOnce(int level, int played, bool chute, bool enemyChutes, bool quit, float firstEnemySpeed)
    {
        LevelController mission = Mission(level, played);
        // A level's definition sits at index level − 1, because levels are numbered from 1.
        LevelsDef def = mission.levels[level - 1].GetComponent<LevelsDef>();
        // Position and joystick are changed before the first frame, to show that the mission
        // places the player at its start and resets input.
        def.player.transform.position = new Vector3(4f, 0f, 2f);
        mission.joystick.axes = new Vector2(1f, 1f);
        // A kill count of 5 is preset to show that the mission resets its display to "0".
        GameConstants.playerKillCount = 5;
        Host.Frame();
        GameObject player = Player;
        Assert.True(def.gameObject.activeSelf);
        Assert.Equal(0f, mission.joystick.axes.x);
        Assert.Equal(new Vector3(4f, 0f, 2f), player.transform.position);
        // The camera follows at (0, 3, −6) from the player at (4, 0, 2).
        Assert.Equal(new Vector3(4f, 3f, -4f), Find<SmoothFollow2>().transform.position);
        // Start wires the player into the camera, minimap, gun controller, health and input
        // references.
        Assert.Equal(new Object[] { player.transform, player, player.GetComponent<InventoryGunController>(), player.GetComponent<Stats>(), player.GetComponent<PlayerInputController>() },
            new Object[] { Find<SmoothFollow2>().target, Find<bl_MiniMap>().Target, mission.mainMenuManager.gunController, mission.playerHealth, mission.playerInputController });
        Assert.Equal(2, GameConstants.aliveCount);
        // Levels with a parachute drop run at half speed, with the chute shown and the quit and
        // dance buttons on; on level 7 the enemies drop by chute too.
        Assert.Equal(chute ? 0.5f : 1f, Time.timeScale);
        Assert.Equal(chute, player.GetComponent<PlayerFallAnimationControl>().parachute.activeSelf);
        Assert.Equal(enemyChutes, def.enemies[0].Parachute.activeSelf);
        Assert.Equal((quit, quit), (mission.QuitBtn.activeSelf, mission.DanceBtn.activeSelf));
        // After 2.1 seconds the first enemy animates at its level's speed (0.7 on level 3), and
        // the player has control unless still falling; by 7.1 seconds control is back and time
        // runs at 1.
        Host.Run(2.1f);
        Assert.Equal(firstEnemySpeed, def.enemies[0].GetComponent<Animator>().speed);
        Assert.Equal(!chute, player.GetComponent<PlayerInputController>().isLocal);
        Host.Run(5f);
        Assert.True(player.GetComponent<PlayerInputController>().isLocal);
        Assert.Equal(1f, Time.timeScale);
        // MinTime falls between 20 and 27, and the HUD shows 2 enemies and 0 kills.
        Assert.InRange(mission.MinTime, 20f, 27f);
        Assert.Equal(("2", "0"), (mission.enemyCount.text, mission.playerKillCount.text));

        KillEnemies();
        // Completion comes three seconds after the last kill, not yet at 2.9 but by 3.1; then the
        // tutorial leaderboard shows and LEVELS progress reaches 1.
        Host.Run(2.9f);
        Assert.NotEqual(S.LEVELCOMPLETE, MenuState);
        Host.Run(0.2f);
        Assert.Equal(S.LEVELCOMPLETE, MenuState);
        Assert.True(Find<TutorialScript>().LeaderBoard.activeSelf);
        Host.Run(5f);
        Assert.Equal(1, Social.Progress("LEVELS"));
    }

    [Fact]
    public void Level5BoatEndsMissionAtEscapePoint()
    {
        LevelController mission = Mission(5, 4);
        // After seven seconds of start-up, the player fires and all enemies are killed.
        Host.Run(7f);
        InventoryGunController gun = Player.GetComponent<InventoryGunController>();
        Find<HudContol>().OnFiringButtonDown();
        KillEnemies();
        // Three seconds later the boat is driving, with the gun and HUD hidden and the level not
        // yet complete; within eight more seconds it is within one unit of the escape point and
        // the level completes.
        Host.Run(3f);
        BoatController boat = Find<BoatController>();
        Assert.True(boat.enabled);
        Assert.False(gun.gun.activeSelf);
        Assert.False(mission.hud.gameObject.activeSelf);
        Assert.NotEqual(S.LEVELCOMPLETE, MenuState);
        Host.Run(8f);
        Assert.Equal(S.LEVELCOMPLETE, MenuState);
        Assert.InRange(Vector3.Distance(boat.transform.position, Find<ShowEscapePoint>().transform.position), 0f, 1f);
        Assert.Equal(1, Social.Progress("LEVELS"));
    }

    // The player dies before the enemies come: on these levels there is no levels entry to hide.
    [Theory]
    [InlineData(11, 3, 100, 10)]
    [InlineData(12, 3, 100, 10)]
    [InlineData(20, 11, 110, 11)]
    [InlineData(31, 12, 120, 12)]
    public void ProgressiveMissionSpawnsEnemiesByLevel(int level, int count, int health, int damage)
    {
        LevelController mission = Mission(level, 10);
        // The first progressive spawn point is moved to show that the player is placed on it.
        mission.playerProgressiveLevelPos.points[0].position = new Vector3(5f, 0f, -5f);
        Host.Frame();
        Assert.Equal(new Vector3(5f, 0f, -5f), Player.transform.position);
        // The player is killed with no attacker.
        Player.GetComponent<AiController>().EnemyHitWithBullet(null, 999);
        Host.Run(2.5f);
        // Enemy number and stats grow with the level: levels 11 and 12 spawn 3 at 100 health and
        // 10 damage, level 20 spawns 11 at 110 and 11, and level 31 spawns 12 at 120 and 12.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(count, enemies.Length);
        Assert.All(enemies, e => Assert.Equal((health, damage), (e.GetComponent<Stats>().health, e.GetComponent<Stats>().damage)));
        Assert.Equal(count.ToString(), mission.enemyCount.text);
    }

    [Theory]
    [InlineData(11)]
    [InlineData(12)]
    public void ProgressiveLevelTalliesItsCountedDownTimeAndSaves(int level)
    {
        Mission(level, 10);
        Host.Run(2.5f);
        KillEnemies();
        // Fourteen seconds after start the tally shows coins of 100 level bonus plus 100 health
        // bonus plus a 20-to-27 time bonus, and 3 kills, and both are saved.
        Host.Run(11.5f);
        LevelCompleteController tally = Find<LevelCompleteController>();
        int time = int.Parse(tally.timeBonus.text);
        Assert.InRange(time, 20, 27);
        Assert.Equal(new[] { "100", "100", "3", (200 + time).ToString(), "3" },
            new[] { tally.LevelBonus.text, tally.helathBonus.text, tally.killBonus.text, tally.TotalCoins.text, tally.TotalKills.text });
        Assert.Equal((3, 200 + time), (PlayerPrefs.GetInt("TotalKills"), PlayerPrefs.GetInt("TotalCoins")));
        Assert.True(tally.homeBtn.activeSelf);
    }

    static LevelCompleteController WinLevel1()
    {
        Mission(1);
        Host.Run(2.5f);
        KillEnemies();
        Host.Run(3.5f);
        return Find<LevelCompleteController>();
    }

    [Fact]
    public void WonLevelTallyCountsUpAndSaves()
    {
        // Saved score 12 and coins 50 show that the tally adds onto what is stored.
        PlayerPrefs.SetInt("PlayerScore", 12);
        PlayerPrefs.SetInt("TotalCoins", 50);
        LevelCompleteController tally = WinLevel1();
        // Drop targets are moved so the final spots of the coin and skull drops can be checked.
        tally.skullDropTarget.transform.position = new Vector3(0f, 9f, 0f);
        for (int i = 0; i < 3; i++)
            tally.coinDropTargets[i].transform.position = new Vector3(i, 5f, 0f);
        // Three seconds in, the level and health bonuses show, and the total is still blank.
        Host.Run(3f);
        Assert.Equal(("100", "100", ""), (tally.LevelBonus.text, tally.helathBonus.text, tally.TotalCoins.text));
        // By eight seconds the coins rest on the last target and the skull on its own. The 2 kills
        // make 12 + 2 = 14, saved and reported to the TotalKills board, and coins become 50 + 200
        // + time.
        Host.Run(5f);
        Assert.Equal(new Vector3(2f, 5f, 0f), tally.coinDropObj.transform.position);
        Assert.Equal(new Vector3(0f, 9f, 0f), tally.skullDropObj.transform.position);
        int time = int.Parse(tally.timeBonus.text);
        Assert.InRange(time, 1, 29);
        Assert.Equal(new[] { "100", "100", "2", (200 + time).ToString(), "2" },
            new[] { tally.LevelBonus.text, tally.helathBonus.text, tally.killBonus.text, tally.TotalCoins.text, tally.TotalKills.text });
        Assert.Equal((14, 14, 250 + time), (PlayerPrefs.GetInt("PlayerScore"), PlayerPrefs.GetInt("TotalKills"), PlayerPrefs.GetInt("TotalCoins")));
        long reported = 0;
        Social.LoadScores("TotalKills", scores => reported = scores.Single().value);
        Assert.Equal(14, reported);
        Assert.True(tally.coinSound.isPlaying && tally.killSound.isPlaying);
    }

    [Fact]
    public void DeathOpensPopupThenFailureWithKeptFigures()
    {
        LevelCompleteController won = WinLevel1();
        // The tally is left to finish before its figures are kept.
        Host.Run(8f);
        string[] kept = { won.LevelBonus.text, won.helathBonus.text, won.timeBonus.text, won.killBonus.text, won.TotalCoins.text };
        int coins = PlayerPrefs.GetInt("TotalCoins");
        // Next battle moves on to level 2, and the mission runs again without the loading screen.
        won.OnNextBattle();
        Host.Run(3f);
        LevelController mission = Find<LevelController>();
        Assert.Equal(2, GameConstants.selectedLevel);
        Assert.Null(Find<LoadingController>());

        // An enemy kills the player; death hides the HUD at once and opens the popup on the next
        // frame.
        Player.GetComponent<AiController>().EnemyHitWithBullet(GameObject.FindGameObjectWithTag("Enemy"), 999);
        Assert.True(Player.GetComponent<PlayerController>().AmIDead);
        Assert.False(Find<MainMenuManger>().hud.activeSelf);
        Host.Frame();
        // Continuing hides level 2's entry and opens the failure screen, with the music silent
        // until about 3.1 seconds.
        Find<PopUpController>().OnContinueTutorialMode();
        Assert.False(mission.levels[1].activeSelf);
        Assert.Equal(S.LEVELFAIL, MenuState);
        Assert.False(MenuManager.Instance.bgSound.isPlaying);
        Host.Run(3.1f);
        Assert.True(MenuManager.Instance.bgSound.isPlaying);
        LevelCompleteController failed = Find<LevelCompleteController>();
        // The failure screen repeats the last win's figures and adds no coins.
        Assert.Equal(kept, new[] { failed.LevelBonus.text, failed.helathBonus.text, failed.timeBonus.text, failed.killBonus.text, failed.TotalCoins.text });
        Assert.Equal(coins, PlayerPrefs.GetInt("TotalCoins"));
    }

    [Fact]
    public void EscapePointShowsOnlyOnItsLevel()
    {
        GameConstants.selectedLevel = 4;
        ShowEscapePoint other = null, own = null;
        // Both escape points are built while level 4 is selected, so after a frame only the one
        // for level 4 stays active.
        Host.Build(() =>
        {
            (other = new GameObject().AddComponent<ShowEscapePoint>()).levelToShow = 5;
            (own = new GameObject().AddComponent<ShowEscapePoint>()).levelToShow = 4;
        });
        Host.Frame();
        Assert.Equal((false, true), (other.gameObject.activeSelf, own.gameObject.activeSelf));
    }

    // Saved progress only rises; a win advances the level; level 5 unlocks online mode, won or failed;
    // all but Rate us put away the tutorial leaderboard.
    [Theory]
    [InlineData("OnNextBattle", 7, 3, false, 7, 4, 0, S.LOADING)]
    [InlineData("OnNextBattle", 4, 5, false, 5, 6, 1, S.LOADING)]
    [InlineData("OnNextBattle", 4, 5, true, 4, 5, 1, S.LOADING)]
    [InlineData("OnHomeBtn", 2, 3, false, 3, 4, 0, S.CHARACTERSELECTION)]
    [InlineData("OnHomeBtn", 4, 5, true, 4, 5, 1, S.CHARACTERSELECTION)]
    [InlineData("onRetry", 4, 5, false, 4, 5, 0, S.LOADING)]
    [InlineData("OnMenu", 4, 5, false, 4, 5, 0, S.MAINMENU)]
    [InlineData("OnRateUs", 4, 5, false, 4, 5, 0, S.RATEUS)]
    public void TallyButtons(string button, int played, int level, bool failed, int savedPlayed, int nextLevel, int online, S opened)
    {
        Mission(level, played);
        GameObject board = Find<TutorialScript>().LeaderBoard;
        // The leaderboard is turned on first, so each button's effect on it can be seen.
        board.SetActive(true);
        MenuManager.Instance.LoadMenu(failed ? S.LEVELFAIL : S.LEVELCOMPLETE);
        // Buttons are invoked by name through reflection on the tally controller.
        typeof(LevelCompleteController).GetMethod(button).Invoke(Find<LevelCompleteController>(), null);
        // Winning level 3 with 7 played keeps 7 and moves to level 4. Winning level 5 with 4
        // played saves 5, moves to 6 and unlocks online. Failing level 5 keeps 4 and level 5 but
        // still unlocks online.
        Assert.Equal(savedPlayed, PreferenceManager.getLevelsPlayed());
        Assert.Equal(nextLevel, GameConstants.selectedLevel);
        Assert.Equal(online, PreferenceManager.getIsOnlineMode());
        Assert.Equal(opened, MenuState);
        Assert.Equal(opened == S.RATEUS, board.activeSelf);
    }
}
