/*
 * Tests the online scene: the storm circle and its damage, the player and bot roles of spawned
 * characters, weapon pickups laid out by the master, repeated matches from the menu, spectating,
 * and the alive count. Match loads Menu and then the online scene, and sets a 3 s countdown and
 * the bot count before any time runs, so the settings are in place on the first update. Times
 * given to Match and Host.Run add up from the scene load, so a match begins about 3 s in. Tagged
 * finds one object by tag, which in these scenes is the player or one of the bots.
 */
using System.Linq;
using JalriTec;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
    // The online scene with a 3 s pre-match countdown, run for the given time.
    static AreaChange Match(float seconds, int bots = 3)
    {
        Host.LoadScene("Menu");
        Host.LoadScene("Photon");
        // Set before the first frame so that this match uses the shorter countdown.
        Find<MainMenuManger>().preMatchTime = 3;
        Find<NetworkSpawner>().bots = bots;
        Host.Run(seconds);
        return Find<AreaChange>();
    }

    static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    [Fact]
    public void StormEyeShrinksStepByStepFromARandomCentreOnceTheMatchStarts()
    {
        AreaChange area = Match(3f);
        // The storm is still off at 3 s and on by 5 s.
        Assert.False(area.stormShield.activeSelf);
        Host.Run(2f);
        Assert.True(area.stormShield.activeSelf);
        Transform shield = area.stormShield.transform;
        // The centre is random but stays within ±30 on x, and the shield is placed on it.
        Assert.InRange(area.centrePoint.position.x, -30f, 30f);
        Assert.Equal(area.centrePoint.position, shield.position);
        // The shield has already begun shrinking from its start size when it is checked, so only a
        // range is asserted.
        Assert.InRange(shield.localScale.x, 155f, 159.9f);
        Assert.Equal(shield.localScale.x, shield.localScale.z);
        Assert.Equal("Circle shrinking", area.stormEyeInfo.text);
        Assert.Equal(Color.red, area.stormEyeTimer.color);
        Assert.True(area.transitionScale.enabled);
        // By 30 s the first shrink step has ended near 140; the timer turns green and the scale
        // transition stops while the circle waits.
        Host.Run(25f);
        Assert.Equal("Circle will shrink", area.stormEyeInfo.text);
        Assert.Equal(Color.green, area.stormEyeTimer.color);
        Assert.False(area.transitionScale.enabled);
        Assert.InRange(shield.localScale.x, 139.9f, 140f);
        Host.Run(4f);
        Assert.Equal("Circle will shrink", area.stormEyeInfo.text);
        // Given enough time, the steps run all the way down: the start radius reaches 0 and the
        // scale ends at 0.
        Host.Run(300f);
        Assert.Equal(0f, Find<StormEyeController>().startRadius);
        Assert.InRange(shield.localScale.x, -0.1f, 0f);
    }

    [Fact]
    public void StormHurtsThePlayerWhileOutsideTheCircle()
    {
        GameObject shield = Match(5f).stormShield;
        HealthDecremental storm = Find<HealthDecremental>();
        Collider player = Tagged("Player").GetComponent<Collider>();
        // Sending the trigger message directly simulates the player leaving the circle without
        // moving anything.
        shield.SendMessage("OnTriggerExit", player);
        Host.Run(3f);
        // Three seconds outside take the health from 100 to 85, the same 5 per second that leaves
        // 90 after 2 s in the theory below.
        Assert.Equal(85, player.GetComponent<Stats>().health);
        Assert.Equal(storm.colors[0], storm.dirLight.color);
        Assert.True(storm.stromEyeSource.isPlaying && !storm.stromEyeSource.mute);
        // Re-entering stops the damage, mutes the storm-eye sound and switches the light to the
        // second colour.
        shield.SendMessage("OnTriggerEnter", player);
        Host.Run(2f);
        Assert.Equal(85, player.GetComponent<Stats>().health);
        Assert.Equal(storm.colors[1], storm.dirLight.color);
        Assert.True(storm.stromEyeSource.mute);
        // Leaving plays storm sound 1 and re-entering plays sound 0, in that order.
        Assert.Equal(new[] { storm.stormSounds[1], storm.stormSounds[0] }, storm.stormSource.oneShots);
    }

    [Fact]
    public void SpawnedCharactersTakeThePlayerAndBotRoles()
    {
        Match(0.1f);
        GameObject player = Tagged("Player");
        PlayerBehaviorController role = player.GetComponent<PlayerBehaviorController>();
        MainMenuManger menu = Find<MainMenuManger>();
        // The player gets the orbit camera and is registered with the NPC manager and the menu
        // manager, and starts with the assault gun.
        Assert.True(role.orbitCamera.enabled);
        Assert.Same(player, Find<NPCManager>().m_Player.gameObject);
        Assert.Same(player.GetComponent<PlayerController>(), menu.player);
        Assert.Same(player.GetComponent<InventoryGunController>(), menu.gunController);
        Assert.True(player.GetComponent<AmmoController>().playerHasAssult);
        role.gunTaken();
        role.EnableCrossHair();
        Assert.True(player.GetComponent<PlayerAnimatorController>().gunTaken);
        Assert.True(role.aimCrossHair.activeSelf);

        // Bots get the NPC setup instead: a health canvas, an enemy range check, the NPC animator
        // and a red name.
        GameObject bot = Tagged("NPC");
        PlayerBehaviorController botRole = bot.GetComponent<PlayerBehaviorController>();
        Assert.True(botRole.healthCanvas.activeSelf && botRole.checkEnemyInRange.activeSelf);
        Assert.Same(botRole.npcAnimator, bot.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Equal(12, bot.layer);
        Assert.Equal(Color.red, botRole.name.color);
        Assert.Equal(3, Find<NPCManager>().npcs.Count);
        // With three bots, both the NPC list and the alive count are 3.
        Assert.Equal(3, GameConstants.aliveCount);
    }

    [Fact]
    public void MasterLaysOutTheMatchWeaponsAtTheirPointsForPickUp()
    {
        Host.LoadScene("Menu");
        Host.LoadScene("Photon");
        WeaponSpawnController spawn = Find<WeaponSpawnController>();
        // Retagging the weapon prefabs makes their spawned copies findable by tag.
        foreach (GameObject weapon in spawn.weapons) weapon.tag = "Respawn";
        Host.Run(0.1f);
        GameObject[] pickups = GameObject.FindGameObjectsWithTag("Respawn");
        Assert.Equal(3, pickups.Length);
        // Pickups appear at the points named by each pair's position number, in pair order.
        Assert.Equal(spawn.getWeaponPairs().Select(p => spawn.points[p.positionNumber].transform.position), pickups.Select(p => p.transform.position));
        pickups[0].SendMessage("OnTriggerEnter", Tagged("Player").GetComponent<Collider>());
        // A player touching a pickup hides it.
        Assert.False(pickups[0].activeSelf);
    }

    // Result screen, Menu, Play, online again: the second match has its own countdown, storm and bots.
    [Fact]
    public void EachMatchFromTheMenuBeginsInItsSandboxPhaseAndALossRanksByBotsLeft()
    {
        // Each online entry costs 100 gems and rank 3 earns 30, so 250 - 100 + 30 - 100 + 30 = 110
        // after two matches.
        PreferenceManager.setLevelsPlayed(5);
        PreferenceManager.setGems(250);
        Host.LoadScene("Menu");
        for (int match = 0; match < 2; match++)
        {
            Host.Frame();
            Find<MainMenuController>().OnPlay();
            Host.Frame();
            Find<ModeSelectionController>().OnPlay();
            // At 8.5 s the pre-match timer shows 2, the storm is off and three bots are alive;
            // four seconds later the storm is on.
            Host.Run(8.5f);
            AreaChange area = Find<AreaChange>();
            Assert.Equal("2", Find<MainMenuManger>().timerText.text);
            Assert.False(area.stormShield.activeSelf);
            Assert.Equal(3, GameConstants.aliveCount);
            Host.Run(4f);
            Assert.True(area.stormShield.activeSelf);
            GameObject player = Tagged("Player");
            // One bot killed by the player and then the player's death leave 2 bots, giving rank 3
            // and +30.
            Tagged("NPC").GetComponent<AiController>().GetHit(1, 100f, player);
            player.GetComponent<AiController>().GetHit(1, 100f, null);
            Host.Frame();
            Find<PopUpController>().OnContinue();
            Host.Frame();
            ResultScreenController result = Find<ResultScreenController>();
            Assert.Equal(("3", "+30"), (result.rankLabel.text, result.gems.text));
            // Back to the menu, so the next loop iteration starts a fresh match the way a player
            // would.
            result.OnMenu();
            Host.Frame();
        }
        Assert.Equal(110, PreferenceManager.getGems());
    }

    [Fact]
    public void SpectatingListFollowsTheChosenView()
    {
        Match(1.9f);
        PhotonListContainer list = Find<PhotonListContainer>();
        // The spectating list is empty before the 2 s mark and holds all four characters (player
        // and three bots) after it.
        Assert.Empty(list.p_views);
        Host.Run(0.2f);
        Assert.Equal(4, list.p_views.Count);
        GameObject bot = Tagged("NPC");
        Assert.Same(list.marker, bot.GetComponent<bl_MiniMapItem>().Icon);
        // A view ID given as a string retargets the follow camera and returns the character's
        // name; an unknown ID returns "Null".
        Assert.Equal("Ninja", list.startSpectating(bot.GetComponent<PhotonView>().viewID.ToString()));
        Assert.Same(bot.transform, list.smoothFol.target);
        Assert.Equal("Null", list.startSpectating("0"));
    }

    [Theory]
    [InlineData(0.1f)]
    [InlineData(0.3f)]
    public void ShrinkStopsAtItsLimit(float speed)
    {
        AreaChange area = Match(1f);
        Find<StormEyeController>().decreaseSpeed = speed;
        Host.Run(27f);
        // The final scale can undershoot 140 by at most one speed step, so the lower bound depends
        // on the speed.
        Assert.InRange(area.stormShield.transform.localScale.x, 140f - speed, 140f);
        Assert.Equal("Circle will shrink", area.stormEyeInfo.text);
    }

    [Theory]
    [InlineData("Player", false, 90)]
    [InlineData("Player", true, 100)]
    [InlineData("NPC", false, 100)]
    [InlineData("NPC", true, 100)]
    public void CrossingTheCircleSwitchesStormDamageForThePlayerOnly(string tag, bool back, int health)
    {
        GameObject shield = Match(5f).stormShield;
        Collider crosser = Tagged(tag).GetComponent<Collider>();
        // Only the player's own exit damages the player: 2 s outside cost 10. The player's
        // isBotInRadius flag ends true either way, while a bot's is true only after it re-enters.
        shield.SendMessage("OnTriggerExit", crosser);
        if (back)
        {
            shield.SendMessage("OnTriggerEnter", crosser);
        }
        Host.Run(2f);
        Assert.Equal(health, Tagged("Player").GetComponent<Stats>().health);
        Assert.Equal(tag == "Player" || back, crosser.GetComponent<AiController>().isBotInRadius);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyABotOfTheCurrentPhaseCountsAlive(bool sandbox)
    {
        // With no bots, 1 s is still in the sandbox phase and 4 s is after the match start.
        Match(sandbox ? 1f : 4f, 0);
        // A bot flagged for the current phase raises the count to 1; one flagged for the other
        // phase leaves it at 1.
        Assert.Equal(1, AliveAfterBot(sandbox));
        Assert.Equal(1, AliveAfterBot(!sandbox));
    }

    /// <summary>
    /// Spawns a Ninja, sets its sandbox flag, then has setNPCInfo register it, and returns the
    /// resulting alive count.
    /// </summary>
    static int AliveAfterBot(bool sandBoxFlag)
    {
        GameObject bot = Object.Instantiate(Resources.Load("Ninja") as GameObject, Vector3.zero, Quaternion.identity);
        bot.GetComponent<PlayerController>().playerData.isSandBoxPl = sandBoxFlag;
        bot.GetComponent<PlayerBehaviorController>().setNPCInfo();
        return GameConstants.aliveCount;
    }
}
