using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game manager of each game scene: holds the HUD, the result panel and the local player's
/// controllers, and runs the online pre-match countdown.
/// </summary>
public class MainMenuManger : MonoBehaviour
{
    public GameObject hud;
    public GameObject joyStick;
    // The result panel, holding the ResultScreenController.
    public GameObject LeaderBoard;
    public PlayerController player;
    public InventoryGunController gunController;
    public InventoryUIController inventoryController;

    public Text timerText;
    public int preMatchTime = 10;

    private bool isCountingDown;

    void Start()
    {
        if (!GameConstants.isOffLineMode && !GameConstants.isTutorialMode)
        {
            EnableTimer();
        }
    }

    public void GameComplete()
    {
        hud.SetActive(false);
        LeaderBoard.SetActive(true);
    }

    public void OnCancelSpectatingOfLineMode()
    {
        GameComplete();
    }

    public void onCancelContinue()
    {
        GameComplete();
    }

    public void OnCancelTutorialMode()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LEVELFAIL);
    }

    /// <summary>
    /// Starts the pre-match countdown; does nothing while it runs or once the match has started.
    /// </summary>
    public void EnableTimer()
    {
        if (GameConstants.sandBoxMode && !isCountingDown)
        {
            StartCoroutine(PreMatchCountdown());
        }
    }

    IEnumerator PreMatchCountdown()
    {
        isCountingDown = true;
        for (int timeLeft = preMatchTime; timeLeft > 0; timeLeft--)
        {
            if (timerText)
            {
                timerText.text = timeLeft.ToString();
            }
            yield return new WaitForSeconds(1f);
        }
        GameConstants.sandBoxMode = false;
        GameConstants.shouldStartStormEye = true;
        isCountingDown = false;
    }
}
