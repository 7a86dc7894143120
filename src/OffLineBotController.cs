using UnityEngine;

/// <summary>
/// An offline bot: its death is the player's kill.
/// </summary>
public class OffLineBotController : MonoBehaviour
{
    public void EnemyDeath()
    {
        GameConstants.aliveCount--;
        GameConstants.playerKillCount++;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<PlayerController>().playerData.pScore++;
        }
    }
}
