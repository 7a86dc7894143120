using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public string playerName;
    public int pRank;
    public int pScore;
    // Joined during the online sandbox phase.
    public bool isSandBoxPl;
}

public class PlayerController : MonoBehaviour
{
    public PlayerData playerData = new PlayerData();
    public bool AmIDead;
    public SkinnedMeshRenderer[] mainMeshRederer;

    public AudioSource gunPickUp;
    public AudioSource pistolPickUp;
    public AudioSource rocketPickUp;
    public AudioSource gernadePickUp;
    public AudioSource crossPickUp;
    public AudioSource flamePickUp;
    public AudioSource healthAndFireExtinguisherPickUp;

    /// <summary>
    /// The player is dead: the HUD hides and the death popup opens. Online, the lost match ranks the
    /// player after the enemies left, as the offline match does.
    /// </summary>
    public void PlayerDeath(GameObject attacker)
    {
        AmIDead = true;
        if (!GameConstants.isOffLineMode)
        {
            playerData.pRank = GameConstants.aliveCount + 1;
        }
        MainMenuManger menu = FindObjectOfType<MainMenuManger>();
        if (menu)
        {
            menu.hud.SetActive(false);
        }
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.POPUP);
    }

    /// <summary>
    /// Sent by a dying bot to its attacker's view; data is the bot's view id.
    /// </summary>
    [PunRPC]
    public void IncrementScoreBot(string data)
    {
        playerData.pScore++;
        if (CompareTag("Player"))
        {
            GameConstants.playerKillCount++;
        }
    }
}
