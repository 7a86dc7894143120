/*
 * Switches a spawned character between local-player and NPC roles. setPlayerBehavior turns on the
 * orbit camera and registers the character with the NPC manager and the main menu. setNPCInfo
 * turns on the health canvas, range check, collider, AI and minimap marker, retags the character
 * as NPC, refreshes the spectator list and, on the master client, counts it as alive. gunTaken
 * sets a flag on the animator controller.
 */
using UnityEngine;
using UnityEngine.UI;
using JalriTec;

public class PlayerBehaviorController : MonoBehaviour
{
    public TextMesh name;
    public Camera orbitCamera;
    public PlayerMovementController playerMovementController;
    public TriggerManagement triggerMng;
    public AiController npc;
    public bl_MiniMapItem miniMapItem;
    public RuntimeAnimatorController npcAnimator;
    public GameObject aimCrossHair;
    public GameObject healthCanvas;
    public Collider enemyCollider;
    public GameObject checkEnemyInRange;

    bool isSandBoxPl;
    PlayerAnimatorController pl_control;
    /// <summary>
    /// When a menu exists it is given the first gun, so guns must hold at least one entry.
    /// </summary>
    public void setPlayerBehavior()
    {
        orbitCamera.enabled = true;
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        if (gameController != null)
        {
            NPCManager manager = gameController.GetComponent<NPCManager>();
            if (manager) { manager.m_Player = this.gameObject.GetComponent<Player>(); }
        }

        PlayerController player = this.gameObject.GetComponent<PlayerController>();

        MainMenuManger menu = FindObjectOfType<MainMenuManger>();

        InventoryGunController gunController = this.gameObject.GetComponent<InventoryGunController>();
        if (menu)
        {
            menu.player = player;
            menu.gunController = gunController;
            menu.inventoryController.weaponPickup(gunController.guns[0]);
        }
            
    }

    public void gunTaken()
    {
        // The animator controller is looked up on first use and cached.
        if(pl_control == null)
        {
            pl_control = this.GetComponent<PlayerAnimatorController>();
        }
        pl_control.gunTaken = true;
    }

    public void setDefaultBehavior()
    {
       
    }

    public void EnableCrossHair()
    {
        aimCrossHair.SetActive(true);
    }

    public void setNPCInfo()
    {
        healthCanvas.SetActive(true);
        checkEnemyInRange.SetActive(true);
        this.gameObject.GetComponent<Animator>().runtimeAnimatorController = npcAnimator;
        // The NPC tag is what lets PhotonListContainer include this character when the list is
        // refreshed below.
        this.gameObject.tag = "NPC";
        this.gameObject.layer = 12;
        enemyCollider.enabled = true;
        npc.enabled = true;
        name.color = Color.red;
        NPCManager manager = FindObjectOfType<NPCManager>();
        if(manager != null)
        {
            manager.resetNPCScriptData();
        }
        miniMapItem.enabled = true;
        
        PhotonListContainer container = FindObjectOfType<PhotonListContainer>();


        PlayerController player = this.gameObject.GetComponent<PlayerController>();
        if (container)
        {
            container.refreshList();
        }
        // Only the master client adds the new NPC to aliveCount, and only when its sandbox flag
        // matches the current mode.
        if (PhotonNetwork.isMasterClient)
        {
            if (player)
            {
                if (player.playerData.isSandBoxPl == GameConstants.sandBoxMode)
                {
                    GameConstants.aliveCount += 1;
                }
            }
        }
    }
}
