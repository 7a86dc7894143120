/*
 * Runs a fixed offline match. Awake spawns the selected character at playerPosition and points the
 * menu, camera and minimap at it, and Start waits 2 seconds before setting ten enemies, clearing
 * the kill count and starting UpdateDelay. UpdateDelay polls GameConstants.aliveCount once a
 * second to refresh the labels and the player's rank, and calls the menu's GameComplete when no
 * enemy is left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OffLineModeController : MonoBehaviour {

    public PlayerController playerController;
    public PlayerInputController playerInputController;
    public Text enemyCount;
    public Text killCount;
    GameObject playerInScene;
    public Transform playerPosition;
    public SmoothFollow2 smoothFollow2;

    public bl_MiniMap miniMap;
    bool matchRunning = true;

    public MainMenuManger mainMenuManager;
    /// <summary>
    /// Spawning in Awake means playerController and playerInputController are set before Start's
    /// delayed code or EnablePlayerMovement use them.
    /// </summary>
    void Awake()
    {
        SpawnPlayer();
    }
    IEnumerator Start () {
        yield return new WaitForSeconds(2);
        GameConstants.isOffLineMode = true;
        GameConstants.aliveCount = 10;
        GameConstants.sandBoxMode = false;
        GameConstants.playerKillCount = 0;
        enemyCount.text = "10";
        StartCoroutine(UpdateDelay());

    }

	// Update is called once per frame
	void Update () {
	
	}

    public void SpawnPlayer()
    {
        playerInScene = Instantiate(Resources.Load(SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player.name), playerPosition.position, playerPosition.rotation) as GameObject;
        mainMenuManager.gunController = playerInScene.GetComponent<InventoryGunController>();
        playerController = playerInScene.GetComponent<PlayerController>();

        playerInputController = playerInScene.GetComponent<PlayerInputController>();
        smoothFollow2.target = playerInScene.transform;
        smoothFollow2.Target = playerInScene.transform;
        // Input is turned on 2 seconds after spawning.
        Invoke("EnablePlayerMovement", 2);
        miniMap.SetTarget(playerInScene.gameObject);
    }

    public void EnablePlayerMovement()
    {
        playerInputController.isLocal = true;
    }

    IEnumerator UpdateDelay()
    {
        yield return new WaitForEndOfFrame();
        // Runs until matchRunning is cleared; the labels can lag the counters by up to one second.
        while(matchRunning)
        {
            yield return new WaitForSeconds(1);
            enemyCount.text = GameConstants.aliveCount.ToString();
            killCount.text = GameConstants.playerKillCount.ToString();
            // The player ranks after the enemies left: 4 alive gives rank 5. At 0 it is forced to 1.
            playerController.playerData.pRank = GameConstants.aliveCount + 1;
            if (GameConstants.aliveCount == 0)
            {
                playerController.playerData.pRank = 1;
                MainMenuManger menu = FindObjectOfType<MainMenuManger>();
                menu.hud.SetActive(false);
                menu.GameComplete();
                // Clearing matchRunning stops the loop, so GameComplete runs only once.
                matchRunning = false;
               
            }
        }
    }
    
}
