/*
 * Runs one mission scene. Start either shows an authored level from levels (when selectedLevel is
 * below progressiveLevel) or builds a progressive level with randomly placed player and enemies,
 * and then starts UpdateDelay. Both paths spawn the selected character and pass it to
 * SetPlayerData, which points the camera, input and health fields at that instance.
 * GameConstants.aliveCount is the shared counter: it is set from the level definition or the spawn
 * count, and UpdateDelay treats zero as the end of the mission, setting it to 99 afterwards so the
 * end runs only once. Player movement and enemy spawning are delayed about two seconds with
 * Invoke.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CnControls;
using JalriTec;

public class LevelController : MonoBehaviour
{
    //defines
    public HudContol hud;
    /// <summary>
    /// Indexed by GameConstants.selectedLevel - 1, so entry 0 holds level 1.
    /// </summary>
    public GameObject[] levels;
    public PlayerInputController playerInputController;
    public SmoothFollow2 camFollow;
    public Follow follow;
    public NPCGuardZone guardsZone;
    public MainMenuManger mainMenuManager;

    public PlayerController playerController;

    /// <summary>
    /// Filled from the active level object in EnableLevel, so only the authored path sets it;
    /// EnableEnemies reads its enemy count.
    /// </summary>
    private LevelsDef levelDef;

    /// <summary>
    /// Enemy spawn points for the progressive path; SpawnEnemies picks from them at random.
    /// </summary>
    public EnemiesSpawnPoints enemiesProgressiveLevelPos;

    /// <summary>
    /// Player spawn points for the progressive path; SpawnPlayer picks one at random.
    /// </summary>
    public PlanPoints playerProgressiveLevelPos;

    public GameObject spawnPlayer;
    /// <summary>
    /// spawnEnemy and spawnEnemy2 are the two prefabs SpawnEnemies chooses between, 2 in 5 and 3 in
    /// 5 of the time.
    /// </summary>
    public GameObject spawnEnemy;
    public GameObject spawnEnemy2;

    public Text enemyCount;
    public Text playerKillCount;

    /// <summary>
    /// Seconds left on the countdown run by EnableTimer, lowered by one each second until it
    /// reaches 0.
    /// </summary>
    public float MinTime = 30; 

    public SimpleJoystick joystick;

    public bl_MiniMap miniMap;
    public GameObject miniMapObj;

    /// <summary>
    /// Replaced by the spawned player's Stats in SetPlayerData; UpdateDelay hides the level object
    /// while its health is 0 or below.
    /// </summary>
    public Stats playerHealth;

    public AudioSource playerBlastSource;
    
    /// <summary>
    /// PlayPlayerEntrySound picks an index from 0 to 4, so at least five clips are needed.
    /// </summary>
    public AudioClip[] PlayerBlastClips;

    /// <summary>
    /// The player instance created by EnableLevel or SpawnPlayer; the mission-end code turns off
    /// its components.
    /// </summary>
    public GameObject playerInScene;

    public GameObject QuitBtn;
    public GameObject DanceBtn;


    // Use this for initialization
    void Start()
    {
        // Calls each HUD release handler and resets the joystick so no button or stick input is
        // held when the mission begins.
        hud.OnPunchUp();
        hud.OnJumpButtonUp();
        hud.OnFiringButtonUp();
        hud.OnBlockUp();
        hud.OnDiveUp();
        joystick.Reset();
        GameConstants.playerKillCount = 0;

        // The quit and dance buttons are shown only after five or more levels have been played.
        if (PreferenceManager.getLevelsPlayed() >= 5)
        {
            QuitBtn.SetActive(true);
            DanceBtn.SetActive(true);
        }

        // Levels 4, 5, 7, 8 and 10 open in slow motion; EnableLevel starts the player with a
        // parachute on these same levels. Invoke runs on scaled time, so at 0.5 the 3 second delay
        // lasts about 6 real seconds.
        if (GameConstants.selectedLevel == 4 || GameConstants.selectedLevel == 5 || GameConstants.selectedLevel == 7
            || GameConstants.selectedLevel == 8 || GameConstants.selectedLevel == 10)
        {
            Time.timeScale = 0.5f;
            Invoke("ResetTimeScale", 3f);
        }
        // Levels below progressiveLevel are authored objects in levels; from progressiveLevel
        // upward the level is generated with random spawns.
        if (GameConstants.selectedLevel < GameConstants.progressiveLevel)
        {
            EnableLevel();
        }
        else
        {
            StartProgressiveLevel();
            }
        StartCoroutine(UpdateDelay());
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void ResetTimeScale()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Hides the first object tagged Player and, for levels 1 to 10, the level object; it is queued
    /// 3.5 seconds after a mission ends.
    /// </summary>
    public void DisablePlayer()
    {
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            GameObject.FindGameObjectWithTag("Player").SetActive(false);
        }
        if (GameConstants.selectedLevel <= 10)
        {
            levels[GameConstants.selectedLevel - 1].SetActive(false);
        }
    }

    /// <summary>
    /// Runs for the life of the scene: after an initial 2 second wait it refreshes the kill and
    /// enemy labels at the end of every frame and checks for the end of the mission.
    /// </summary>
    IEnumerator UpdateDelay()
    {
        yield return new WaitForSeconds(2f);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            playerKillCount.text = GameConstants.playerKillCount.ToString();
            enemyCount.text = GameConstants.aliveCount.ToString();
            
            // Zero alive enemies ends the mission. Both branches set aliveCount to 99 so the next
            // pass does not run the end again.
            if (GameConstants.aliveCount == 0)
            {
               
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Missions:Level" + GameConstants.selectedLevel + ":Complete");
                // Level 5 does not finish here: player animation and movement stop, the menu HUD
                // is hidden and EnableBoat runs 2 seconds later.
                if (GameConstants.selectedLevel == 5)
                {
                    Invoke("EnableBoat", 2f);
                    GameConstants.aliveCount = 99;
                    hud.OnFiringButtonUp();
                    hud.OnPunchUp();
                    joystick.Reset();
                    playerInScene.GetComponent<Animator>().enabled = false;
                    playerInScene.GetComponent<PlayerMovementController>().enabled = false;
                    MainMenuManger menu = FindObjectOfType<MainMenuManger>();
                    menu.hud.SetActive(false);
                    
                }
                else
                {
                    //gamee complete
                    playerInScene.GetComponent<PlayerMovementController>().enabled = false;
                    // DisablePlayer is queued for 3.5 seconds while this coroutine waits 3 seconds
                    // below; aliveCount is still 0 during that wait, but the loop is suspended, so
                    // the branch is not entered twice.
                    Invoke("DisablePlayer", 3.5f);
                    miniMapObj.SetActive(false);
                    playerInScene.GetComponent<HealthUI>().enabled = false;
                    DeatroyHealthBars();
                    yield return new WaitForSeconds(3f);
                    GameConstants.aliveCount = 99;
                    // The player is given rank 1 and handed to the menu before the level-complete
                    // menu is loaded.
                    playerController.playerData.pRank = 1;
                    MainMenuManger menu = FindObjectOfType<MainMenuManger>();
                    menu.hud.SetActive(false);
                    menu.player = playerController;
                    SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELCOMPLETE);
                    playerInScene.GetComponent<Animator>().enabled = false;
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.LEVELS, 1);
                    SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", string.Format("Mission{0}Success", GameConstants.selectedLevel), 0);
                    FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(true);
                    hud.gameObject.SetActive(false);
                }
            }

            // Checked every frame, so the level object is hidden again on each pass while health
            // stays at 0 or below. Only levels 1 to 10 have an entry in levels.
            if(playerHealth.health <= 0 && GameConstants.selectedLevel <= 10)
            {
                levels[GameConstants.selectedLevel - 1].SetActive(false);
            }
        }
       
    }

    /// <summary>
    /// Turns on the first BoatController found in the scene and clears the joystick; UpdateDelay
    /// invokes it for level 5 once its enemies are gone.
    /// </summary>
    public void EnableBoat()
    {
        BoatController boatController = FindObjectOfType<BoatController>();
        boatController.enabled = true;
        joystick.Reset();
    }

    /// <summary>
    /// Runs the same finish as the non-boat branch of UpdateDelay but at once, without the 3 second
    /// wait, without turning off PlayerMovementController and without hiding the menu HUD.
    /// </summary>
    public void levelEnd()
    {
        hud.OnFiringButtonUp();
        Invoke("DisablePlayer", 3.5f);
        miniMapObj.SetActive(false);
        playerInScene.GetComponent<HealthUI>().enabled = false;
        DeatroyHealthBars();
        GameConstants.aliveCount = 99;
        playerController.playerData.pRank = 1;
        MainMenuManger menu = FindObjectOfType<MainMenuManger>();
        menu.player = playerController;
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELCOMPLETE);
        playerInScene.GetComponent<Animator>().enabled = false;
        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.LEVELS, 1);
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", string.Format("Mission{0}Success", GameConstants.selectedLevel), 0);
        FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(true);
        hud.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every object tagged HealthBars; Unity removes them at the end of the current frame.
    /// </summary>
    public void DeatroyHealthBars()
    {
        GameObject[] healthBars = GameObject.FindGameObjectsWithTag("HealthBars");

        for (int j = 0; j < healthBars.Length; j++)
        {
            Destroy(healthBars[j]);
        }
    }

    public void PlayPlayerEntrySound()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to 4.
        playerBlastSource.PlayOneShot(PlayerBlastClips[Random.Range(0, 5)]);
    }

    /// <summary>
    /// Sets up an authored level: shows levels[selectedLevel - 1], spawns the chosen character at
    /// the level's player marker, wires it up, sets the enemy count and starts the timer.
    /// </summary>
    public void EnableLevel()
    {
        GameConstants.isLevelcomplete = true;
        levels[GameConstants.selectedLevel - 1].SetActive(true);
        Invoke("PlayPlayerEntrySound",0.8f);
        levelDef = levels[GameConstants.selectedLevel - 1].GetComponent<LevelsDef>();
        // The character prefab is loaded from Resources by its name and placed at the marker's
        // position and rotation.
        playerInScene = Instantiate(Resources.Load(SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player.name), levelDef.player.transform.position, levelDef.player.transform.rotation) as GameObject;
        // This points at the marker's controller only until SetPlayerData replaces it with the
        // spawned player's controller.
        playerController = levelDef.player.GetComponent<PlayerController>();
        SetPlayerData(playerInScene);
        if (levelDef.enableJumpToTarget)
        {
            playerInScene.GetComponent<PlayerAnimatorController>().jumpToTarget = true;
        }
        miniMap.SetTarget(playerInScene);
        mainMenuManager.gunController = playerInScene.GetComponent<InventoryGunController>();
        // The inventory button is optional in the scene; when present it is given the same gun
        // controller as the menu.
        if (FindObjectOfType<InventoryButtonData>() != null)
        {
            FindObjectOfType<InventoryButtonData>().gunInventory = mainMenuManager.gunController;
        }

        follow.transform.rotation = levelDef.player.transform.rotation;
        
        // aliveCount is taken from LevelsDef.NoOfEnemies.
        EnableEnemies();
        StartCoroutine(EnableTimer());
        // Input stays off for the first 2 seconds; EnablePlayerMovement turns it on.
        Invoke("EnablePlayerMovement", 2f);
        playerHealth = playerInScene.GetComponent<Stats>();

        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", string.Format("Mission{0}Start", GameConstants.selectedLevel), 0);
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Missions:Level" + GameConstants.selectedLevel + ":Start");

        if (GameConstants.selectedLevel == 4 || GameConstants.selectedLevel == 5 || GameConstants.selectedLevel == 7 || GameConstants.selectedLevel == 8 || GameConstants.selectedLevel == 10)
        {
            GameConstants.isOffLineMode = true;
            playerInScene.GetComponent<Animator>().SetBool("inParachute", true);
            playerInScene.GetComponent<Animator>().SetBool(HashIDs.OnGroundBool, false);
            playerInScene.GetComponent<PlayerFallAnimationControl>().parachute.SetActive(true);
        }

        // Levels 7, 8 and 10 also drop every enemy in levelDef.enemies by parachute, so each entry
        // needs an Animator and an AiController.
        if (GameConstants.selectedLevel == 7 || GameConstants.selectedLevel == 8 || GameConstants.selectedLevel == 10)
        {
            for (int i = 0; i < levelDef.enemies.Length; i++)
            {
                levelDef.enemies[i].gameObject.GetComponent<Animator>().SetBool("eParachute", true);
                levelDef.enemies[i].gameObject.GetComponent<Animator>().SetBool(HashIDs.OnGroundBool, false);
                levelDef.enemies[i].gameObject.GetComponent<AiController>().Parachute.SetActive(true);
            }
        }


    }

    public void EnableEnemies()
    {
        // The count comes from the level definition, not from counting enemy objects in the scene.
        GameConstants.aliveCount = levelDef.NoOfEnemies;
    }

    /// <summary>
    /// With the default MinTime of 30 this ends after about 30 seconds. MinTime is a field, so a
    /// second run would start from whatever is left.
    /// </summary>
    IEnumerator EnableTimer()
    {
        while (MinTime > 0)
        {
            MinTime--;
            yield return new WaitForSeconds(1);
        }
        yield return new WaitForEndOfFrame();
    }
        
        

    /// <summary>
    /// Gives the local player control and marks the game as an offline, non-sandbox match.
    /// </summary>
    public void EnablePlayerMovement()
    {
        playerInputController.isLocal = true;
        GameConstants.sandBoxMode = false;
        GameConstants.isOffLineMode = true;
    }

    /// <summary>
    /// Progressive path: spawns the player at a random point; enemies follow 2 seconds later
    /// through SetPlayerData.
    /// </summary>
    public void StartProgressiveLevel()
    {
        GameConstants.isLevelcomplete = true;
        SpawnPlayer();
        StartCoroutine(EnableTimer());
    }

    public void SpawnPlayer()
    {
        // Random.Range with ints excludes the length, so every index is valid as long as points is
        // not empty.
        int rnd = Random.Range(0, playerProgressiveLevelPos.points.Length);
        float rotVal = Random.Range(0, 360);
        Quaternion p_rot = playerProgressiveLevelPos.points[rnd].localRotation;
        // The random value from 0 to 359 is used only as the yaw in degrees passed to
        // Quaternion.Euler below.
        p_rot.y = rotVal;
        // Unlike EnableLevel, this instantiates the character's prefab reference directly instead
        // of loading it from Resources by name.
        playerInScene = Instantiate(SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player, playerProgressiveLevelPos.points[rnd].position, Quaternion.Euler(0, p_rot.y, 0));
        miniMap.SetTarget(playerInScene);
        SetPlayerData(playerInScene,true);
    }

    /// <summary>
    /// isInfinite marks the progressive path, which also schedules enemy spawning and player
    /// movement.
    /// </summary>
    public void SetPlayerData(GameObject player,bool isInfinite = false)
    {
        
        playerController = player.GetComponent<PlayerController>();
        mainMenuManager.gunController = player.GetComponent<InventoryGunController>();

        camFollow.Target = player.transform;
        camFollow.target = player.transform;
        playerInputController = player.GetComponent<PlayerInputController>();
        playerHealth = player.GetComponent<Stats>();
        foreach (SkinnedMeshRenderer sh in playerController.mainMeshRederer)
        {
            
        }
        if (isInfinite)
        {
            // aliveCount is held at 1 so UpdateDelay never sees 0 and ends the mission before
            // SpawnEnemies sets the real count 2 seconds later.
            GameConstants.aliveCount = 1;
            Invoke("SpawnEnemies", 2f);
            Invoke("EnablePlayerMovement", 2f);
        }
        
        
    }

    /// <summary>
    /// The count grows with how far selectedLevel is past progressiveLevel, rounded down to an even
    /// number, plus progressiveLevelEnemyStartCount: a difference of 5 becomes 4, and with a start
    /// count of 6 that gives 10 enemies and a bonus of 10.
    /// </summary>
    public void SpawnEnemies()
    {
        int enemiesToSpawn = (GameConstants.selectedLevel - GameConstants.progressiveLevel);
        int bonusCount = 0;
        if (enemiesToSpawn % 2 == 0)
        {
            enemiesToSpawn += GameConstants.progressiveLevelEnemyStartCount;
        }
        else
        {
            enemiesToSpawn -= 1;
            enemiesToSpawn += GameConstants.progressiveLevelEnemyStartCount;
        }
        // The bonus is the count rounded down to a multiple of 10, taken before the cap: 25 gives
        // a bonus of 20 though only 12 enemies spawn.
        bonusCount = enemiesToSpawn / 10;
        bonusCount *= 10;
        // At most 12 enemies spawn, and aliveCount is set to the number actually spawned.
        if (enemiesToSpawn > 12)
        {
            enemiesToSpawn = 12;
        }
        GameConstants.aliveCount = enemiesToSpawn;
        for (int i = 0; i < enemiesToSpawn; i++)
        {
            //Prepare some position and rotation for this enemy and get data
            int rnd = Random.Range(0, enemiesProgressiveLevelPos.points.Length);
            float rotVal = Random.Range(0, 360);
            // Points are drawn independently for each enemy, so two enemies can share a point.
            Quaternion p_rot = enemiesProgressiveLevelPos.points[rnd].localRotation;
            GameObject enemy;
            // Range(0, 5) returns 0 to 4, so values 0 and 1 pick spawnEnemy and 2 to 4 pick
            // spawnEnemy2.
            if (Random.Range(0, 5) < 2)
            {
                //Spawn this enemy
                enemy = Instantiate(spawnEnemy, enemiesProgressiveLevelPos.points[rnd].position, Quaternion.identity);
            }
            else
            {
                //Spawn this enemy
                enemy = Instantiate(spawnEnemy2, enemiesProgressiveLevelPos.points[rnd].position, Quaternion.identity);
            }
            // With a bonus of 20, each enemy gains 20 health and 2 damage.
            enemy.GetComponent<Stats>().health += bonusCount;
            enemy.GetComponent<Stats>().damage += bonusCount/10;
            enemy.GetComponent<bl_MiniMapItem>().enabled = true;
            // The minimap marker is turned on and handed to the AI.
            enemy.GetComponent<AiController>().mapItem = enemy.GetComponent<bl_MiniMapItem>();

        }
    }
}
