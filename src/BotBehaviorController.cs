using UnityEngine;

/// <summary>
/// An online bot. The master client counts the bots left; when none is, the match is won.
/// </summary>
public class BotBehaviorController : MonoBehaviour
{
    public void iAmDied()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        GameConstants.aliveCount--;
        if (GameConstants.aliveCount <= 0)
        {
            MainMenuManger menu = FindObjectOfType<MainMenuManger>();
            if (menu.player)
            {
                menu.player.playerData.pRank = 1;
            }
            menu.GameComplete();
        }
    }
}
