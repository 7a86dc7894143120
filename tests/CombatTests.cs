/*
 * Exercises combat between the player and AI bots by loading the offline or online game scene,
 * placing or finding a bot, then driving hits, triggers and HUD buttons through direct calls and
 * SendMessage while Host advances time. Offline puts a fresh bot a chosen distance ahead, and
 * Online takes the scene's first NPC. Both set the player field that Body and Health read, so one
 * of them must run before those are used. Storm and Armed simulate trigger contacts with the storm
 * shield and with a weapon pickup. Assertions read health, animator flags, active objects and the
 * GameConstants counters.
 */
using JalriTec;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests : GameTest
{
    /// <summary>
    /// Set by Offline or Online; Body and Health look it up on every read, so they always give the
    /// current player's collider and health.
    /// </summary>
    GameObject player;
    Collider Body => player.GetComponent<Collider>();
    int Health => player.GetComponent<Stats>().health;

    // Offline (10 bots alive), a bot z units ahead of the player.
    AiController Offline(float z, int health = 100)
    {
        // The menu loads first, then the game scene, and 2.1 seconds run so the scene has started
        // before the player is looked up.
        Host.LoadScene("Menu");
        Host.LoadScene("OffLineMode");
        Host.Run(2.1f);
        player = GameObject.FindGameObjectWithTag("Player");
        var bot = Object.Instantiate(Resources.Load("Enemy") as GameObject, Vector3.forward * z, Quaternion.identity).GetComponent<AiController>();
        // Health is set before the frame below, so the bot starts with it; the damage-digit test
        // relies on this with a start of 50.
        bot.botStats.health = health;
        // One frame lets the new bot go through its first update before the test acts on it.
        Host.Frame();
        return bot;
    }

    AiController Online()
    {
        Host.LoadScene("Menu");
        Host.LoadScene("Photon");
        // The scene gets one second to start before its player and NPC are looked up.
        Host.Run(1f);
        player = GameObject.FindGameObjectWithTag("Player");
        return GameObject.FindGameObjectWithTag("NPC").GetComponent<AiController>();
    }

    static void Storm(AiController bot, string trigger)
    {
        // Turns the storm shield on, then sends it a trigger message with the bot's collider, as
        // if the bot crossed the circle's edge; OnTriggerExit leaves the bot outside, where the
        // storm hurts it.
        var shield = Find<AreaChange>().stormShield;
        shield.SetActive(true);
        shield.SendMessage(trigger, bot.GetComponent<Collider>());
    }

    InventoryGunController Armed(string pickup = "AK_gun")
    {
        // Spawns the pickup prefab and sends it OnTriggerEnter with the player's collider, as if
        // the player walked onto it.
        Object.Instantiate(Resources.Load(pickup) as GameObject).SendMessage("OnTriggerEnter", Body);
        return player.GetComponent<InventoryGunController>();
    }

    /// <summary>
    /// True while the bot's animator holds its first attack flag, which these tests read as
    /// "attacking".
    /// </summary>
    static bool Attacking(AiController bot) => bot.botAnim.GetBool(HashIDs.Attack1Bool);

    [Theory]
    [InlineData("AttackEndEvent", 0.5f)]
    [InlineData("AttackComboEndEvent", 1f)]
    public void BotStandsChasesAndAttacksOnceUntilTheAttackEnds(string attackEnd, float delay)
    {
        var bot = Offline(20f);
        Host.Run(1f);
        // Before the player enters its trigger, the bot stands still for a full second.
        Assert.Equal(20f, bot.transform.position.z);
        // Entering the trigger starts the chase: in the next second the bot covers about one unit,
        // from z 20 to about 19, and turns to face −z.
        bot.SendMessage("OnTriggerEnter", Body);
        Host.Run(1f);
        Assert.Equal(19f, bot.transform.position.z, 1);
        Assert.Equal(-1f, bot.transform.forward.z, 3);
        // At 1.5 units the bot is in attack range, so it attacks on the next frame.
        bot.transform.position = Vector3.forward * 1.5f;
        Host.Frame();
        Assert.True(Attacking(bot));
        // After the end event the bot waits before attacking again: not yet at delay − 0.1 seconds
        // but by delay + 0.1, so 0.5 seconds after a plain attack and 1 second after a combo.
        bot.SendMessage(attackEnd, new AnimationEvent());
        Host.Run(delay - 0.1f);
        Assert.False(Attacking(bot));
        Host.Run(0.2f);
        Assert.True(Attacking(bot));
    }

    [Theory]
    [InlineData(false, "bullet", 9, 0)]
    [InlineData(false, "melee", 9, 0)]
    [InlineData(true, "bullet", 2, 1)]
    [InlineData(true, "rpg", 2, 1)]
    [InlineData(true, "gernade", 2, 1)]
    public void KilledBotShowsItsRagdollAndHandsTheKillOn(bool online, string weapon, int alive, int onlineKills)
    {
        var bot = online ? Online() : Offline(5f);
        // Each branch kills with one weapon; 30-point bullets repeat until isDead, which from 100
        // takes four hits (100, 70, 40, 10, −20).
        if (weapon == "rpg") bot.EnemyHitWithRpg(player);
        else if (weapon == "gernade") bot.EnemyHitWithGernade(player);
        else if (weapon == "melee") bot.GetHit(1, 100f, player);
        else while (!bot.isDead) bot.EnemyHitWithBullet(player, 30f);
        // A killed bot plays a TakeHit state, swaps its body for the ragdoll and hides its map
        // marker.
        Assert.StartsWith("TakeHit", bot.botAnim.currentState);
        Assert.True(bot.playerRagdollObject.activeSelf);
        Assert.False(bot.playerObject.activeSelf);
        Assert.True(bot.mapItem.isHidden);
        // Offline starts with 10 bots, so one kill leaves 9; the online scene leaves 2. Every kill
        // gives the player one kill and one point, and only an online kill raises the ONLINEKILLS
        // count.
        Assert.Equal(alive, GameConstants.aliveCount);
        Assert.Equal(1, GameConstants.playerKillCount);
        Assert.Equal(1, player.GetComponent<PlayerController>().playerData.pScore);
        Assert.Equal(onlineKills, PlayerPrefs.GetInt("AchievementONLINEKILLS"));
    }

    [Fact]
    public void HeldBlockIgnoresABotsHitAndItsReleaseEndsIt()
    {
        // The bot is 1.5 units ahead, in attack range, and entering its trigger makes it target
        // the player.
        var bot = Offline(1.5f);
        var hud = Find<HudContol>();
        bot.SendMessage("OnTriggerEnter", Body);
        Host.Frame();
        // While block is held, a hit event carrying 100 in its float parameter leaves health at
        // 100 and opens no popup.
        hud.OnBlockDown();
        bot.SendMessage("AttackHitEvent", new AnimationEvent { intParameter = 2, floatParameter = 100f });
        Assert.Equal(100, Health);
        Assert.Null(Find<PopUpController>());
        // After release the same event takes all 100 health, and the popup appears.
        hud.OnBlockUp();
        bot.SendMessage("AttackHitEvent", new AnimationEvent { intParameter = 2, floatParameter = 100f });
        Assert.Equal(0, Health);
        Assert.NotNull(Find<PopUpController>());
    }

    [Fact]
    public void StormTakesFivePerSecondFromABotOutsideTheCircle()
    {
        var bot = Online();
        // Outside the circle the bot loses 5 per second, 100 to 90 in two seconds; back inside it
        // loses nothing more.
        Storm(bot, "OnTriggerExit");
        Host.Run(2f);
        Assert.Equal(90, bot.botStats.health);
        Storm(bot, "OnTriggerEnter");
        Host.Run(2f);
        Assert.Equal(90, bot.botStats.health);
    }

    [Theory]
    [InlineData("AK_gun", false, 70)]
    [InlineData("RocketLauncher", true, 0)]
    [InlineData("GernadeLauncher", true, 0)]
    public void FiringHitsTheBotAndReleaseShowsTheBackWeaponUnlessReloading(string pickup, bool reloading, int health)
    {
        var bot = Offline(5f);
        var guns = Armed(pickup);
        var ammo = player.GetComponent<AmmoController>();
        // Sums all three ammo kinds, so a shot is counted whichever weapon the pickup gave.
        int Rounds() => ammo.AmmoCount + ammo.RocketAmmo + ammo.GernadeAmmo;
        int rounds = Rounds();
        // One press fires one round, plays the sound and shows the held gun; the AK takes 30 from
        // the bot (100 to 70), and the rocket and grenade launchers take all 100.
        Find<HudContol>().OnFiringButtonDown();
        Assert.True(guns.gun.activeSelf);
        Assert.True(guns.fireController.firingSound.isPlaying);
        Assert.Equal(rounds - 1, Rounds());
        Assert.Equal(health, bot.botStats.health);
        // With reloading set, release keeps the held gun shown and the back model hidden;
        // otherwise it hides the gun and shows the back model.
        GameConstants.isReload = reloading;
        Find<HudContol>().OnFiringButtonUp();
        Assert.Equal(reloading, guns.gun.activeSelf);
        Assert.Equal(!reloading, guns.akModel.activeSelf);
    }

    [Fact]
    public void FlameHurtsAHostileBotAndLeavingItStopsTheBurning()
    {
        var bot = Offline(5f);
        // The flame and the player's burning effect are built here; the burning object is what
        // leaving the flame turns off.
        var flame = new GameObject("Flame").AddComponent<FlameEffect>();
        var burning = player.AddComponent<PlayerControl>().flameEffect = new GameObject("Burning");
        // Entering the flame costs the bot 30 health (100 to 70), and the player leaving it turns
        // the burning effect off.
        flame.SendMessage("OnTriggerEnter", bot.GetComponent<Collider>());
        flame.SendMessage("OnTriggerExit", Body);
        Assert.Equal(70, bot.botStats.health);
        Assert.False(burning.activeSelf);
    }

    [Fact]
    public void GernadeExplodesHurtsWhatItHitsAndIsGone()
    {
        var bot = Offline(5f);
        // The grenade is assembled from parts; its collider starts disabled, and the explosion
        // enables it.
        var grenadeObject = new GameObject("Gernade");
        var grenade = grenadeObject.AddComponent<GernadeController>();
        grenade.body = GameScenes.Child(grenadeObject, "Body");
        grenade.explosionParticle = GameScenes.Child(grenadeObject, "Blast", false);
        grenade.explosionSound = grenadeObject.AddComponent<AudioSource>();
        grenade.collider = grenadeObject.AddComponent<BoxCollider>();
        grenade.collider.enabled = false;
        // The fuse: the body still shows at 2.7 seconds and has exploded by 3.1, when the body
        // hides, sound and blast start and the collider is enabled with width 11.
        Host.Run(2.7f);
        Assert.True(grenade.body.activeSelf);
        Host.Run(0.4f);
        Assert.True(!grenade.body.activeSelf && grenade.explosionSound.isPlaying && grenade.explosionParticle.activeSelf && grenade.collider.enabled);
        Assert.Equal(11f, grenade.collider.size.x);
        // The blast reaches the bot through a child collider tagged "gernade" and kills it, while
        // the player's body loses 30 of its 100.
        var part = GameScenes.Child(bot.gameObject, "Part");
        part.tag = "gernade";
        grenade.SendMessage("OnTriggerEnter", part.AddComponent<BoxCollider>());
        grenade.SendMessage("OnTriggerEnter", Body);
        Assert.True(bot.isDead);
        Assert.Equal(70, Health);
        // By 4.4 seconds the grenade has destroyed itself; Unity's == null is true for a destroyed
        // object.
        Host.Run(1.3f);
        Assert.True(grenade == null);
    }

    [Fact]
    public void BotGunIsMutedUntilItFiresAndSilentOnceDead()
    {
        var bot = Offline(5f);
        var botObject = bot.gameObject;
        // The bot is given a FireController and an EnemyWithGun wired to its own firing sound.
        var gun = botObject.AddComponent<FireController>();
        gun.player = botObject;
        var sound = gun.firingSound = botObject.AddComponent<AudioSource>();
        botObject.AddComponent<EnemyWithGun>().fireController = gun;
        // After the first frame the firing sound is already playing, but muted.
        Host.Frame();
        Assert.True(sound.isPlaying && sound.mute);
        // StartFiring unmutes it and the shot costs the player 30 (100 to 70); EndFiringAttack
        // mutes it again within 0.8 seconds.
        bot.SendMessage("StartFiring");
        Assert.False(sound.mute);
        Assert.Equal(70, Health);
        bot.SendMessage("EndFiringAttack");
        Host.Run(0.8f);
        Assert.True(sound.mute);
        // Killing the bot mid-fire both mutes the sound and disables its AudioSource by the next
        // frame.
        bot.SendMessage("StartFiring");
        bot.EnemyHitWithRpg(player);
        Host.Frame();
        Assert.True(sound.mute && !sound.enabled);
    }

    // Hits go on past death, and the player then walks into the corpse's trigger.
    [Theory]
    [InlineData("bullet", 1)]
    [InlineData("rpg", 1)]
    [InlineData("gernade", 1)]
    [InlineData("storm", 0)]
    public void DeathIsHandedOnOnceAndAHitOnTheDeadChangesNothing(string death, int kills)
    {
        var bot = Online();
        // aliveCount is read after the scene starts, so the check below counts only this bot's
        // death.
        int alive = GameConstants.aliveCount;
        // A storm death leaves the bot outside the circle; at 5 per second it dies within 20 of
        // the 30 seconds run below.
        if (death == "storm") Storm(bot, "OnTriggerExit");
        // Five hits: bullets kill on the fourth, rockets and grenades on the first, so every later
        // hit lands on a dead bot.
        for (int i = 0; i < 5; i++)
            if (death == "bullet") bot.EnemyHitWithBullet(player, 30f);
            else if (death == "rpg") bot.EnemyHitWithRpg(player);
            else if (death == "gernade") bot.EnemyHitWithGernade(player);
        Host.Run(30f);
        Vector3 at = bot.transform.position;
        // The player then touches the corpse's trigger, which must not restart the chase.
        bot.SendMessage("OnTriggerEnter", Body);
        Host.Run(1f);
        // Bullet health stays at −20 (100 minus four hits of 30), so the fifth hit took nothing.
        if (death == "bullet") Assert.Equal(-20, bot.botStats.health);
        Assert.True(bot.playerRagdollObject.activeSelf);
        // The bot stays in Death state at its spot, aliveCount falls by exactly one, and a storm
        // death credits the player with no kill.
        Assert.Equal((AiController.BotState.Death, at), (bot.botState, bot.transform.position));
        Assert.Equal(alive - 1, GameConstants.aliveCount);
        Assert.Equal((kills, kills), (GameConstants.playerKillCount, PlayerPrefs.GetInt("AchievementONLINEKILLS")));
    }

    [Theory]
    [InlineData(100, 37f, "3", "7", 0.63f)]
    [InlineData(100, 100f, "10", "0", 0f)]
    [InlineData(50, 29.6f, "3", "0", 0.4f)]
    public void HitShowsItsDamageDigitsAndTheHealthBarRatio(int start, float damage, string tens, string units, float bar)
    {
        var bot = Offline(5f, start);
        // Damage shows as tens and units digits, and the bar scales to health left over starting
        // health. 37 of 100 shows "3" and "7" with bar 0.63; 100 of 100 shows "10" and "0" with
        // bar 0; 29.6 of 50 counts as 30, giving "3", "0" and bar 20/50 = 0.4.
        bot.EnemyHitWithBullet(player, damage);
        Host.Frame();
        Assert.Equal(tens, bot.DamageText.text);
        Assert.Equal(units, bot.DamageChildText.text);
        Assert.Equal(bar, bot.healthUI.bar.localScale.x, 3);
    }

    [Theory]
    [InlineData(1.5f, true, false, 0f)]
    [InlineData(2.5f, false, true, 0f)]
    [InlineData(5f, false, true, 1f)]
    [InlineData(20f, false, false, 1f)]
    public void BotAttacksStrafesOrWalksByDistance(float distance, bool attack, bool strafe, float forward)
    {
        // Distance decides the animation: at 1.5 the bot attacks standing, at 2.5 it strafes
        // without moving forward, at 5 it strafes forward, and at 20 it walks forward without
        // strafing.
        var bot = Offline(distance);
        bot.SendMessage("OnTriggerEnter", Body);
        Host.Frame();
        Assert.Equal(attack, Attacking(bot));
        Assert.Equal(strafe, bot.botAnim.GetBool(HashIDs.StrafeBool));
        Assert.Equal(forward, bot.botAnim.GetFloat("pForward"));
    }

    [Theory]
    [InlineData(0, 5f)]
    [InlineData(1, -5f)]
    [InlineData(1, 25f)]
    public void NoShotWithoutAmmoNorHitOutsideRangeOrBehind(int rounds, float z)
    {
        var bot = Offline(z);
        var guns = Armed();
        var ammo = player.GetComponent<AmmoController>();
        // With no rounds the button fires nothing and makes no sound. With one round the shot
        // sounds and uses the round, yet a bot 5 units behind or 25 ahead takes no damage.
        ammo.AmmoCount = rounds;
        Find<HudContol>().OnFiringButtonDown();
        Assert.Equal(rounds > 0, guns.fireController.firingSound.isPlaying);
        Assert.Equal(100, bot.botStats.health);
        Assert.Equal(0, ammo.AmmoCount);
    }
}
