// The host's part of the scenes and prefabs: scene files and art are not part of the scripts, so each scene
// is built here as blank placeholder GameObjects holding the game's own components, wired as the scripts
// expect. Used by the start (Program.cs) and by the tests.
using System.Linq;
using CnControls;
using JalriTec;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab and scene from code. Register passes Host one builder per name, and each
/// builder adds the game's components to a blank root and assigns their fields. Child is
/// find-or-create, so repeated lookups of one name land on the same child object.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// MenuScene makes one CharacterInfo per entry, in this order. Register makes a prefab of each
    /// name with the shared Character builder.
    /// </summary>
    public static readonly string[] CharacterNames =
    {
        "Stickman", "Ninja", "Soldier", "Cowboy", "Robber", "Punk", "Mathew", "Terrorist", "Mr.Skele", "SSG", "Tourist"
    };

    /// <summary>
    /// The six guns every character carries, in the order Character gives
    /// InventoryGunController.guns. HealthKit is registered as a pickup in Register but is not
    /// among them.
    /// </summary>
    static readonly WeaponInfo.weaponName[] GunNames =
    {
        WeaponInfo.weaponName.AK47, WeaponInfo.weaponName.Pistol, WeaponInfo.weaponName.CrossBow,
        WeaponInfo.weaponName.FireExtinguisher, WeaponInfo.weaponName.Gernade, WeaponInfo.weaponName.RocketLauncher
    };

    /// <summary>
    /// Registers every prefab the scripts load by name and the builders of the scenes they load.
    /// </summary>
    public static void Register()
    {
        // The damage prefab is a root and one "Units" child, each holding a TextMesh and a
        // Rigidbody. Fighter loads it by name into every fighter's damgePrefab.
        Host.Prefab("Damage", root =>
        {
            root.AddComponent<TextMesh>();
            root.AddComponent<Rigidbody>();
            // Both calls find the same "Units" child. The second Child call returns the one the
            // first created, so the TextMesh and the Rigidbody end up on one object.
            Child(root, "Units").AddComponent<TextMesh>();
            Child(root, "Units").AddComponent<Rigidbody>();
        });
        // Registered with an empty builder, so this prefab is a bare root with no components.
        Host.Prefab("pickUp", root => { });
        // These prefab names are the names later given to Resources.Load. BuiltLevel loads
        // "AK_gun", and PhotonScene loads the six gun names.
        Pickup("AK_gun", WeaponInfo.weaponName.AK47, WeaponInfo.weaponCategory.Gun);
        Pickup("Pistol_stickman", WeaponInfo.weaponName.Pistol, WeaponInfo.weaponCategory.Gun);
        Pickup("CrossBow", WeaponInfo.weaponName.CrossBow, WeaponInfo.weaponCategory.Gun);
        Pickup("Flame_thrower", WeaponInfo.weaponName.FireExtinguisher, WeaponInfo.weaponCategory.Gun);
        Pickup("GernadeLauncher", WeaponInfo.weaponName.Gernade, WeaponInfo.weaponCategory.Gun);
        Pickup("RocketLauncher", WeaponInfo.weaponName.RocketLauncher, WeaponInfo.weaponCategory.Gun);
        Pickup("HealthKit", WeaponInfo.weaponName.HealthKit, WeaponInfo.weaponCategory.Health);
        // Enemy and the characters are registered after "Damage", which Fighter loads by name
        // while building them.
        Host.Prefab("Enemy", Bot);
        foreach (string name in CharacterNames)
        {
            // Every character gets the same builder, so the only difference Character sees between
            // them is root.name, which it copies into playerData.playerName.
            Host.Prefab(name, Character);
        }
        // The menu screens are registered as prefabs too, through Screen.
        MenuScreens();
        // Each scene name maps to a builder that creates the scene's objects from nothing. The
        // three game scenes all start from GameHud.
        Host.RegisterScene("Menu", MenuScene);
        Host.RegisterScene("TutorialMode", TutorialModeScene);
        Host.RegisterScene("OffLineMode", OffLineModeScene);
        Host.RegisterScene("Photon", PhotonScene);
    }

    /// <summary>
    /// Searches only direct children and returns the first one with this name, else makes a new
    /// one. The active flag applies only to a newly made child; an existing child keeps its state.
    /// SetParent with false keeps the new child's local position, rotation and scale at their
    /// defaults under the parent. Example: Register calls Child(root, "Units") twice; the first
    /// call makes the child and the second returns it.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).name == name)
            {
                return parent.transform.GetChild(i).gameObject;
            }
        }
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// Adds a new T on every call, even when the named child already existed. So two calls with one
    /// name put two components on one object.
    /// </summary>
    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// Makes count clips, each named with its index appended. For example, Clips("attack", 2) gives
    /// "attack0" and "attack1". A count of zero gives an empty array.
    /// </summary>
    static AudioClip[] Clips(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new AudioClip(name + i)).ToArray();
    }

    /// <summary>
    /// Each pickup is one root carrying its WeaponInfo, a FireController with its firing
    /// AudioSource, and a sprite named after the prefab. Unlike the carried guns in Character,
    /// fireController.player is not set here.
    /// </summary>
    static void Pickup(string prefabName, WeaponInfo.weaponName weapon, WeaponInfo.weaponCategory category)
    {
        Host.Prefab(prefabName, root =>
        {
            WeaponInfo info = root.AddComponent<WeaponInfo>();
            info.name = weapon;
            info.category = category;
            info.weaponSprite = new Sprite(prefabName);
            info.fireController = root.AddComponent<FireController>();
            info.fireController.firingSound = root.AddComponent<AudioSource>();
        });
    }

    /// <summary>
    /// Adds a plain AudioSource on the root plus the AudioManagerGAME; the dance and reload sources
    /// live on their own children. The clip arrays hold two clips each for attack, hit and block,
    /// nine for reload and six for drop. Fighter stores the returned manager in ai.m_AudioMan, and
    /// Character hands the same manager to PlayerDropWeapon.
    /// </summary>
    static AudioManagerGAME Sounds(GameObject root)
    {
        root.AddComponent<AudioSource>();
        AudioManagerGAME audio = root.AddComponent<AudioManagerGAME>();
        audio.DanceSource = Child<AudioSource>(root, "DanceSound");
        audio.reloadSound = Child<AudioSource>(root, "ReloadSound");
        audio.attack1Sounds = Clips("attack", 2);
        audio.attackHitSounds = Clips("hit", 2);
        audio.attackBlockSounds = Clips("block", 2);
        audio.reloadSfx = Clips("reload", 9);
        audio.WeaponDropSounds = Clips("drop", 6);
        audio.sambaDance = new AudioClip("samba");
        audio.khalbaliDance = new AudioClip("khalbali");
        audio.hiphopDance = new AudioClip("hiphop");
        audio.breakDance = new AudioClip("break");
        audio.macarenaDance = new AudioClip("macarena");
        audio.healthFillSound = new AudioClip("healthFill");
        return audio;
    }

    // Body, health bar, hit receiver and ragdoll: what bots and players share.
    static AiController Fighter(GameObject root, bool isEnemy)
    {
        // This CapsuleCollider is the one Character later fetches with GetComponent for
        // behavior.enemyCollider.
        root.AddComponent<CapsuleCollider>();
        Animator animator = root.AddComponent<Animator>();
        Rigidbody body = root.AddComponent<Rigidbody>();
        Stats stats = root.AddComponent<Stats>();
        HealthUI health = root.AddComponent<HealthUI>();
        // HealthUI's bar is the transform of an active "HealthBar" child.
        health.bar = Child(root, "HealthBar").transform;
        AiController ai = root.AddComponent<AiController>();
        ai.isEnemy = isEnemy;
        ai.botAnim = animator;
        ai.botRigidBody = body;
        ai.botStats = stats;
        ai.healthUI = health;
        ai.m_AudioMan = Sounds(root);
        ai.mapItem = root.AddComponent<bl_MiniMapItem>();
        ai.playerObject = Child(root, "Body");
        // Ragdoll and BotParachute start inactive, while Body and DamagePos are created active.
        ai.playerRagdollObject = Child(root, "Ragdoll", false);
        ai.DamagePos = Child(root, "DamagePos");
        // Loads the "Damage" prefab registered in Register. The as cast gives null when the load
        // returns nothing that is a GameObject.
        ai.damgePrefab = Resources.Load("Damage") as GameObject;
        ai.Parachute = Child(root, "BotParachute", false);
        // Every fighter, bot or player, carries a PhotonView.
        root.AddComponent<PhotonView>();
        // Returned so that Bot and Character can link their own components to the same
        // AiController.
        return ai;
    }

    static void Bot(GameObject root)
    {
        // Enemies are tagged "Enemy", get isEnemy set, and add the offline bot controller and the
        // bot behaviour controller on top of the shared fighter parts.
        root.tag = "Enemy";
        Fighter(root, true);
        root.AddComponent<OffLineBotController>();
        root.AddComponent<BotBehaviorController>();
    }

    static void Character(GameObject root)
    {
        // HudContol finds the player by this tag. It then calls GetComponent for
        // InventoryGunController, PlayerAnimatorController and Animator, all of which this builder
        // and Fighter add to this same root.
        root.tag = "Player";
        AiController ai = Fighter(root, false);
        PlayerController player = root.AddComponent<PlayerController>();
        ai.pl_Controller = player;
        player.playerData.playerName = root.name;
        // All seven pick-up sources sit on one shared "PickUpSounds" child, and each field gets
        // its own AudioSource there.
        GameObject pickUpSounds = Child(root, "PickUpSounds");
        player.gunPickUp = pickUpSounds.AddComponent<AudioSource>();
        player.pistolPickUp = pickUpSounds.AddComponent<AudioSource>();
        player.rocketPickUp = pickUpSounds.AddComponent<AudioSource>();
        player.gernadePickUp = pickUpSounds.AddComponent<AudioSource>();
        player.crossPickUp = pickUpSounds.AddComponent<AudioSource>();
        player.flamePickUp = pickUpSounds.AddComponent<AudioSource>();
        player.healthAndFireExtinguisherPickUp = pickUpSounds.AddComponent<AudioSource>();
        // A one-element array whose renderer sits on the "Mesh" child.
        player.mainMeshRederer = new[] { Child<SkinnedMeshRenderer>(root, "Mesh") };
        root.AddComponent<PlayerAnimatorController>();
        root.AddComponent<PlayerInputController>();
        // AutoAim and Parachute are inactive children, handed to the movement controller and the
        // fall controller.
        root.AddComponent<PlayerMovementController>().autoAim = Child(root, "AutoAim", false);
        root.AddComponent<PlayerFallAnimationControl>().parachute = Child(root, "Parachute", false);
        // AmmoController is added without its Text counters, so its ShowAmmo leaves every counter
        // untouched.
        AmmoController ammo = root.AddComponent<AmmoController>();

        InventoryGunController guns = root.AddComponent<InventoryGunController>();
        // The gun controller shares the fighter's HealthUI and this root's AmmoController.
        guns.healthUI = ai.healthUI;
        guns.ammoController = ammo;
        // Makes one inactive child per GunNames entry, named "Gun" plus the enum name (e.g.
        // "GunAK47"), so guns keeps the GunNames order. Each gun's FireController points back at
        // root. Exactly one of its six is-flags is true; for CrossBow, only isCrossBow holds.
        guns.guns = GunNames.Select(name =>
        {
            GameObject gun = Child(root, "Gun" + name, false);
            WeaponInfo info = gun.AddComponent<WeaponInfo>();
            info.name = name;
            info.weaponSprite = new Sprite(name.ToString());
            info.fireController = gun.AddComponent<FireController>();
            info.fireController.firingSound = gun.AddComponent<AudioSource>();
            info.fireController.player = root;
            info.fireController.isAssult = name == WeaponInfo.weaponName.AK47;
            info.fireController.isPistle = name == WeaponInfo.weaponName.Pistol;
            info.fireController.isCrossBow = name == WeaponInfo.weaponName.CrossBow;
            info.fireController.isFire = name == WeaponInfo.weaponName.FireExtinguisher;
            info.fireController.isGernade = name == WeaponInfo.weaponName.Gernade;
            info.fireController.isRocket = name == WeaponInfo.weaponName.RocketLauncher;
            return info;
        }).ToArray();
        // The back-mounted models, one per gun, all start inactive.
        guns.akModel = Child(root, "BackAK47", false);
        guns.PistolModel = Child(root, "BackPistol", false);
        guns.CrossBowModel = Child(root, "BackCrossBow", false);
        guns.FlameModel = Child(root, "BackFlame", false);
        guns.GernadeModel = Child(root, "BackGernade", false);
        guns.RocketModel = Child(root, "BackRocket", false);

        // Dropping uses the DropPoint child, the gun controller built above and the fighter's
        // audio manager from Sounds.
        PlayerDropWeapon drop = root.AddComponent<PlayerDropWeapon>();
        drop.dropPoint = Child(root, "DropPoint");
        drop.inventoryGunController = guns;
        drop.m_audio = ai.m_AudioMan;

        root.AddComponent<Player>();
        PlayerBehaviorController behavior = root.AddComponent<PlayerBehaviorController>();
        // The name label is a TextMesh on a "Name" child, and the orbit camera is created and then
        // disabled.
        behavior.name = Child<TextMesh>(root, "Name");
        behavior.orbitCamera = Child<Camera>(root, "OrbitCamera");
        behavior.orbitCamera.enabled = false;
        behavior.npc = ai;
        behavior.miniMapItem = ai.mapItem;
        behavior.npcAnimator = new RuntimeAnimatorController("NPC");
        behavior.aimCrossHair = Child(root, "CrossHair", false);
        behavior.healthCanvas = Child(root, "HealthCanvas", false);
        // GetComponent finds the CapsuleCollider that Fighter added first.
        behavior.enemyCollider = root.GetComponent<CapsuleCollider>();
        behavior.checkEnemyInRange = Child(root, "RangeCheck", false);
    }

    /// <summary>
    /// Labels with the same name on one parent land on the same child, since Child finds before it
    /// creates.
    /// </summary>
    static Text Label(GameObject parent, string name)
    {
        return Child<Text>(parent, name);
    }

    /// <summary>
    /// Menu screens go through the same Host.Prefab registration as the other prefabs.
    /// </summary>
    static GameObject Screen(string name, System.Action<GameObject> build)
    {
        return Host.Prefab(name, build);
    }

    static void MenuScreens()
    {
        Screen("MAINMENU", root => root.AddComponent<MainMenuController>());
        Screen("CHARACTERSELECTION", root =>
        {
            // OnlineBtn is one child with a Button, shared by the selection controller and
            // ModeSelectionController.
            CharacterSelectionController selection = root.AddComponent<CharacterSelectionController>();
            selection.OnlineBtn = Child(root, "OnlineBtn");
            selection.OnlineBtn.AddComponent<Button>();
            // selection.gemsText and mode.gemsText are different children, "Gems" and "GemsText".
            selection.gemsText = Label(root, "Gems");
            selection.characterName = Label(root, "CharacterName");
            CharacterSelectionSwipe swipe = root.AddComponent<CharacterSelectionSwipe>();
            swipe.drag = root.AddComponent<DragRecognizer>();
            swipe.characterSelectionSelection = selection;
            swipe.swipeSound = root.AddComponent<AudioSource>();
            // ModeSelectionController lives on its own "ModeSelection" child, not on the screen's
            // root.
            ModeSelectionController mode = Child<ModeSelectionController>(root, "ModeSelection");
            mode.onlineBtn = selection.OnlineBtn;
            mode.scale = Child<TransitionScale>(root, "PlayBtn");
            mode.GemsScreen = Child(root, "GemsScreen", false);
            mode.gemsCount = Label(root, "GemsCount");
            mode.CoinsCount = Label(root, "CoinsCount");
            mode.gemsText = Label(root, "GemsText");
            mode.AdBtnText = Label(root, "AdBtnText");
        });
        Screen("LEVELSELECTION", root =>
        {
            LevelSelectionController levels = root.AddComponent<LevelSelectionController>();
            // Eleven level buttons, Level1 to Level11; index i holds level i + 1.
            levels.lockBtn = new GameObject[11];
            levels.lvlNum = new GameObject[11];
            for (int i = 0; i < 11; i++)
            {
                // Example: i = 3 gives button "Level4", with its Lock shown and its Number hidden.
                GameObject button = Child(root, "Level" + (i + 1));
                button.AddComponent<Image>();
                // Level 1 is always open: its lock hidden, its number shown.
                levels.lockBtn[i] = Child(button, "Lock", i > 0);
                levels.lvlNum[i] = Child(button, "Number", i == 0);
            }
            // The loading image and the Infinity object start hidden, while InfinityLock is shown.
            levels.LoadingImage = Child(root, "LoadingImage", false);
            levels.selectedSprit = new Sprite("selected");
            levels.infinityLockBtn = Child(root, "InfinityLock");
            levels.InfinityTest = Child(root, "Infinity", false);
        });
        Screen("LOADING", root => root.AddComponent<LoadingController>().sound = root.AddComponent<AudioSource>());
        // The completion and failure screens share LevelEnd and differ only in isFailure.
        Screen("LEVELCOMPLETE", root => LevelEnd(root, false));
        Screen("LEVELFAIL", root => LevelEnd(root, true));
        Screen("POPUP", root => root.AddComponent<PopUpController>());
        Screen("RATEUS", root => root.AddComponent<RateUsController>());
        Screen("REWARD", root => root.AddComponent<RewardScreenController>().gemsText = Label(root, "Gems"));
    }

    /// <summary>
    /// Builds the end-of-level tally: six labels, coin and kill sounds, a coin with three drop
    /// targets, a skull with one target, and a Home button that starts hidden.
    /// </summary>
    static void LevelEnd(GameObject root, bool isFailure)
    {
        LevelCompleteController tally = root.AddComponent<LevelCompleteController>();
        tally.isFailure = isFailure;
        tally.LevelBonus = Label(root, "LevelBonus");
        tally.helathBonus = Label(root, "HealthBonus");
        tally.killBonus = Label(root, "KillBonus");
        tally.timeBonus = Label(root, "TimeBonus");
        tally.TotalCoins = Label(root, "TotalCoins");
        tally.TotalKills = Label(root, "TotalKills");
        tally.coinSound = root.AddComponent<AudioSource>();
        tally.killSound = root.AddComponent<AudioSource>();
        tally.coinDropObj = Child(root, "Coin");
        tally.coinDropTargets = new[] { Child(root, "CoinTarget0"), Child(root, "CoinTarget1"), Child(root, "CoinTarget2") };
        tally.skullDropObj = Child(root, "Skull");
        tally.skullDropTarget = Child(root, "SkullTarget");
        tally.homeBtn = Child(root, "HomeBtn", false);
    }

    static void MenuScene()
    {
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        // The background music source is created and starts playing at once.
        menu.bgSound = menu.gameObject.AddComponent<AudioSource>();
        menu.bgSound.Play();
        CharacterInfoManager characters = new GameObject("CharacterInfoManager").AddComponent<CharacterInfoManager>();
        // One CharacterInfo per CharacterNames entry, in that order, each holding the prefab
        // loaded by that name. The entry is null where the load fails the GameObject cast.
        characters.characters = CharacterNames.Select(name => new CharacterInfo { Player = Resources.Load(name) as GameObject }).ToArray();
        // The billing handler is placed once, as the game's first scene would: it keeps itself across scenes.
        if (Object.FindObjectOfType<InAppHandler>() == null)
        {
            new GameObject("InAppHandler").AddComponent<InAppHandler>();
        }
        // LevelSelectionController.OnInfinite hides the TutorialScript's leaderboard panel.
        TutorialScript tutorial = new GameObject("Tutorial").AddComponent<TutorialScript>();
        tutorial.LeaderBoard = Child(tutorial.gameObject, "LeaderBoard", false);
    }

    /// <summary>
    /// What every game scene holds: the in-game manager, the HUD with its inventory, camera and minimap.
    /// </summary>
    public static MainMenuManger GameHud()
    {
        // The manager, HUD and ResultPanel are three separate root objects; none is parented to
        // another.
        MainMenuManger manager = new GameObject("MainMenuManger").AddComponent<MainMenuManger>();
        manager.hud = new GameObject("HUD");
        // TutorialModeScene later takes this HudContol back with GetComponent on manager.hud.
        HudContol hud = manager.hud.AddComponent<HudContol>();
        hud.playerHealth = Child(manager.hud, "PlayerHealth").transform;
        manager.joyStick = Child(manager.hud, "JoyStick");
        // SimpleJoystick sits on the JoyStick child, where TutorialModeScene also fetches it.
        manager.joyStick.AddComponent<SimpleJoystick>();
        manager.timerText = Label(manager.hud, "Timer");

        // ResultPanel is hidden from the start and holds the result controller with its rank and
        // gems labels.
        manager.LeaderBoard = new GameObject("ResultPanel");
        manager.LeaderBoard.SetActive(false);
        ResultScreenController result = manager.LeaderBoard.AddComponent<ResultScreenController>();
        result.rankLabel = Label(manager.LeaderBoard, "Rank");
        result.gems = Label(manager.LeaderBoard, "Gems");

        InventoryUIController inventory = Child<InventoryUIController>(manager.hud, "Inventory");
        manager.inventoryController = inventory;
        inventory.menuManager = manager;
        inventory.healthColour = Child<Image>(inventory.gameObject, "HealthColour");
        inventory.healthText = Label(inventory.gameObject, "HealthText");
        // Four inventory slots, Slot0 to Slot3, each with its own image, inactive highlight, ammo
        // label and two sounds. All four share the inventory's one HealthText label.
        inventory.inventoryButtons = Enumerable.Range(0, 4).Select(i =>
        {
            InventoryButtonData button = Child<InventoryButtonData>(inventory.gameObject, "Slot" + i);
            button.inventoryController = inventory;
            button.image = button.gameObject.AddComponent<Image>();
            button.highlightSprite = Child(button.gameObject, "Highlight", false);
            button.ammoText = Label(button.gameObject, "Ammo");
            button.healthText = inventory.healthText;
            button.selectSound = button.gameObject.AddComponent<AudioSource>();
            button.healthSelect = button.gameObject.AddComponent<AudioSource>();
            return button;
        }).ToArray();
        // Two weapon buttons, in the order Gun then Health.
        inventory.weaponButtons = new[] { WeaponButton(inventory, WeaponInfo.weaponCategory.Gun), WeaponButton(inventory, WeaponInfo.weaponCategory.Health) };

        // The only camera with SmoothFollow2. The scene builders find it again with
        // FindObjectOfType, so each game scene depends on GameHud having made it.
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        SmoothFollow2 follow = camera.AddComponent<SmoothFollow2>();
        TouchController touch = new GameObject("TouchController").AddComponent<TouchController>();
        touch.drag = touch.gameObject.AddComponent<DragRecognizer>();
        // TouchController gets the same SmoothFollow2 in both of its follow fields.
        touch.smoothFollow = follow;
        touch.playerFollowScript = follow;
        // The minimap that TutorialModeScene and OffLineModeScene find by type.
        new GameObject("MiniMap").AddComponent<bl_MiniMap>();
        return manager;
    }

    static InventoryUIButtonData WeaponButton(InventoryUIController inventory, WeaponInfo.weaponCategory category)
    {
        // category + "Button" uses the enum's name, so Health gives "HealthButton".
        InventoryUIButtonData button = Child<InventoryUIButtonData>(inventory.gameObject, category + "Button");
        button.category = category;
        return button;
    }

    static void TutorialModeScene()
    {
        MainMenuManger manager = GameHud();
        LevelController level = new GameObject("LevelController").AddComponent<LevelController>();
        level.mainMenuManager = manager;
        level.hud = manager.hud.GetComponent<HudContol>();
        level.joystick = manager.joyStick.GetComponent<SimpleJoystick>();
        // FindObjectOfType picks up the SmoothFollow2 and bl_MiniMap that GameHud just created.
        level.camFollow = Object.FindObjectOfType<SmoothFollow2>();
        level.follow = new GameObject("Follow").AddComponent<Follow>();
        level.miniMap = Object.FindObjectOfType<bl_MiniMap>();
        level.miniMapObj = level.miniMap.gameObject;
        level.enemyCount = Label(manager.hud, "EnemyCount");
        level.playerKillCount = Label(manager.hud, "KillCount");
        level.playerBlastSource = level.gameObject.AddComponent<AudioSource>();
        level.PlayerBlastClips = Clips("blast", 5);
        level.QuitBtn = Child(manager.hud, "QuitBtn", false);
        level.DanceBtn = Child(manager.hud, "DanceBtn", false);
        level.spawnEnemy = Resources.Load("Enemy") as GameObject;
        // Both enemy spawn fields hold the same Enemy prefab.
        level.spawnEnemy2 = level.spawnEnemy;
        level.playerProgressiveLevelPos = new GameObject("PlayerSpawnPoints").AddComponent<PlanPoints>();
        // The player has a single spawn point, Point0, at its parent's origin.
        level.playerProgressiveLevelPos.points = new[] { Child(level.playerProgressiveLevelPos.gameObject, "Point0").transform };
        level.enemiesProgressiveLevelPos = new GameObject("EnemySpawnPoints").AddComponent<EnemiesSpawnPoints>();
        // Four enemy points: x = i * 2 - 3 gives -3, -1, 1 and 3, all at z = 8.
        level.enemiesProgressiveLevelPos.points = Enumerable.Range(0, 4).Select(i =>
        {
            Transform point = Child(level.enemiesProgressiveLevelPos.gameObject, "Point" + i).transform;
            point.position = new Vector3(i * 2f - 3f, 0f, 8f);
            return point;
        }).ToArray();
        // Range(1, 10) yields 1 to 10, so levels[0] is Level1 and levels[4] is the boat level.
        level.levels = Enumerable.Range(1, 10).Select(BuiltLevel).ToArray();

        // This scene's TutorialScript gets its own hidden LeaderBoard root, with the controller, a
        // Loading label and a Body of five rows, each with rank, name and score labels.
        TutorialScript tutorial = new GameObject("Tutorial").AddComponent<TutorialScript>();
        tutorial.LeaderBoard = new GameObject("LeaderBoard");
        tutorial.LeaderBoard.SetActive(false);
        LeaderBoardController board = tutorial.LeaderBoard.AddComponent<LeaderBoardController>();
        board.LoadingLB = Label(tutorial.LeaderBoard, "Loading");
        board.LeaderBoardBody = Child(tutorial.LeaderBoard, "Body");
        board.LBData = board.LeaderBoardBody.AddComponent<LeaderBoardData>();
        board.LBData.dataRows = Enumerable.Range(0, 5).Select(i =>
        {
            LeaderBoardRowData row = Child<LeaderBoardRowData>(board.LeaderBoardBody, "Row" + i);
            row.rankText = Label(row.gameObject, "Rank");
            row.nameText = Label(row.gameObject, "Name");
            row.scoreText = Label(row.gameObject, "Score");
            return row;
        }).ToArray();
    }

    /// <summary>
    /// One of the ten built levels: the player spot facing two enemies ahead, and an AK47 on the way.
    /// Level 5 ends on a boat at its escape point.
    /// </summary>
    static GameObject BuiltLevel(int number)
    {
        GameObject level = new GameObject("Level" + number);
        LevelsDef def = level.AddComponent<LevelsDef>();
        def.player = Child(level, "PlayerSpot");
        // NoOfEnemies matches the two positions below.
        def.NoOfEnemies = 2;
        def.enemies = new[] { new Vector3(-1f, 0f, 6f), new Vector3(1f, 0f, 8f) }.Select(position =>
        {
            // Each enemy is made at a world position, and SetParent with true keeps it there once
            // it is under the level.
            GameObject enemy = Object.Instantiate(Resources.Load("Enemy") as GameObject, position, Quaternion.identity);
            enemy.transform.SetParent(level.transform, true);
            // The level keeps each enemy's AiController, which Fighter added to the Enemy prefab.
            return enemy.GetComponent<AiController>();
        }).ToArray();
        // The AK47 pickup sits at (0, 0, 1), between the player spot and the enemies at z = 6 and
        // 8.
        GameObject pickup = Object.Instantiate(Resources.Load("AK_gun") as GameObject, new Vector3(0f, 0f, 1f), Quaternion.identity);
        pickup.transform.SetParent(level.transform, true);
        // Only level 5 gets the boat, with its controller disabled, and the escape point 30 units
        // ahead, with ShowEscapePoint set to 5.
        if (number == 5)
        {
            Child(level, "Boat").AddComponent<BoatController>().enabled = false;
            GameObject escape = Child(level, "EscapePoint");
            escape.transform.position = new Vector3(0f, 0f, 30f);
            escape.AddComponent<ShowEscapePoint>().levelToShow = 5;
        }
        // Deactivated after all children are added, so every level starts hidden along with its
        // enemies and pickup.
        level.SetActive(false);
        return level;
    }

    /// <summary>
    /// The offline match: the player's spawn point and the ten offline bots.
    /// </summary>
    static void OffLineModeScene()
    {
        MainMenuManger manager = GameHud();
        OffLineModeController match = new GameObject("OffLineModeController").AddComponent<OffLineModeController>();
        match.mainMenuManager = manager;
        // The player position is a plain transform made at the origin.
        match.playerPosition = new GameObject("PlayerPosition").transform;
        // SmoothFollow2 and bl_MiniMap are the ones GameHud created.
        match.smoothFollow2 = Object.FindObjectOfType<SmoothFollow2>();
        match.miniMap = Object.FindObjectOfType<bl_MiniMap>();
        match.enemyCount = Label(manager.hud, "EnemyCount");
        match.killCount = Label(manager.hud, "KillCount");
        // The match's fixed 10 enemies, in a row ahead of the player.
        for (int i = 0; i < 10; i++)
        {
            // x = i * 3 - 13.5 spaces the enemies 3 apart, from -13.5 to 13.5 and centred on x =
            // 0, all at z = 20. They are left at the scene root.
            Object.Instantiate(Resources.Load("Enemy") as GameObject, new Vector3(i * 3f - 13.5f, 0f, 20f), Quaternion.identity);
        }
    }

    /// <summary>
    /// The online match: the storm eye, the bots' manager, the spectating list, the weapon spawn points with
    /// the pickups, and the game's spawner of the player and the bots.
    /// </summary>
    static void PhotonScene()
    {
        MainMenuManger manager = GameHud();
        GameObject gameController = new GameObject("GameController");
        // The object is tagged "GameController" and holds the NPCManager.
        gameController.tag = "GameController";
        gameController.AddComponent<NPCManager>();
        PhotonListContainer spectating = new GameObject("PhotonListContainer").AddComponent<PhotonListContainer>();
        // The spectating list gets the scene's SmoothFollow2 and a marker sprite.
        spectating.smoothFol = Object.FindObjectOfType<SmoothFollow2>();
        spectating.marker = new Sprite("marker");

        GameObject storm = new GameObject("StormEye");
        AreaChange area = storm.AddComponent<AreaChange>();
        // The storm's centre, border and shield are children of StormEye. The shield starts
        // hidden, scaled 160 by 10 by 160.
        area.centrePoint = Child(storm, "Centre").transform;
        area.stormShield = Child(storm, "Shield", false);
        area.stormShield.transform.localScale = new Vector3(160f, 10f, 160f);
        area.borderPoint = Child(storm, "Border");
        // The storm text, info and timer live on the HUD, and the timer's TransitionScale starts
        // disabled.
        area.stormText = Child(manager.hud, "StormText", false);
        area.stormEyeInfo = Label(manager.hud, "StormInfo");
        area.stormEyeTimer = Label(manager.hud, "StormTimer");
        area.transitionScale = area.stormEyeTimer.gameObject.AddComponent<TransitionScale>();
        area.transitionScale.enabled = false;
        StormEyeController stormEye = storm.AddComponent<StormEyeController>();
        stormEye.changeArea = area;
        // A step every 30 s: the 20 s shrink (20 by 0.1 each 0.1 s), then the 10 s rest.
        stormEye.waitTime = 30f;
        // HealthDecremental shares the same AreaChange and gets two colours, its own light, and
        // two audio sources with two storm clips.
        HealthDecremental damage = storm.AddComponent<HealthDecremental>();
        damage.changeArea = area;
        damage.colors = new[] { Color.red, Color.white };
        damage.dirLight = new GameObject("Light").AddComponent<Light>();
        damage.stromEyeSource = storm.AddComponent<AudioSource>();
        damage.stormSource = storm.AddComponent<AudioSource>();
        damage.stormSounds = Clips("storm", 2);
        // The shield's CollisionObserver reports to that HealthDecremental.
        area.stormShield.AddComponent<CollisionObserver>().healthDec = damage;
        WeaponSpawnController weaponSpawn = new GameObject("WeaponSpawnController").AddComponent<WeaponSpawnController>();
        // Six weapon points: x = i * 4 - 10 gives -10, -6, -2, 2, 6 and 10, all at z = 5.
        weaponSpawn.points = Enumerable.Range(0, 6).Select(i =>
        {
            GameObject point = Child(weaponSpawn.gameObject, "Point" + i);
            point.transform.position = new Vector3(i * 4f - 10f, 0f, 5f);
            return point;
        }).ToArray();
        // The six gun pickups registered in Register, loaded by name, one per spawn point; the
        // HealthKit is not among them.
        weaponSpawn.weapons = new[] { "AK_gun", "Pistol_stickman", "CrossBow", "Flame_thrower", "GernadeLauncher", "RocketLauncher" }
            .Select(name => Resources.Load(name) as GameObject).ToArray();
        // NetworkSpawner is added last, after the HUD, the storm and the weapon points exist.
        new GameObject("NetworkSpawner").AddComponent<NetworkSpawner>();
    }
}
