/*
 * Handles the in-match pop-up buttons: each one slides the pop-up off screen to x = -2068 and,
 * when a MainMenuManger exists, calls its handler for online, offline or tutorial play. The
 * continue buttons resume the background music after 3 s; the cancel buttons stop it.
 */
using UnityEngine;
using KBHTList;
using UnityEngine.SceneManagement;

public class PopUpController : MonoBehaviour
{
    // # Methods
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}

    public void OnContinue()
    {
        movePopBackForcfully();
        MainMenuManger manager = FindObjectOfType<MainMenuManger>();
        if(manager != null)
            manager.onCancelContinue();
        Invoke("resumeBgMusic", 3f);
    }

    public void resumeBgMusic()
    {
        MenuManager.Instance.ResumeBgSound();
    }

    public void stopBgMusic()
    {
        MenuManager.Instance.stopBgSound();

    }

    public void OnContinueOffLine()
    {
        movePopBackForcfully();
        MainMenuManger manager = FindObjectOfType<MainMenuManger>();
        if (manager != null)
            manager.OnCancelSpectatingOfLineMode();
        Invoke("resumeBgMusic", 3f);
    }
    
    public void OnContinueTutorialMode()
    {
        movePopBackForcfully();
        // Levels 1 to 10 map to LevelController.levels by index selectedLevel - 1, so level 3
        // hides levels[2] before the manager cancels tutorial mode.
        if (GameConstants.selectedLevel <=10)
        {
            FindObjectOfType<LevelController>().levels[GameConstants.selectedLevel - 1].SetActive(false);
        }
        MainMenuManger manager = FindObjectOfType<MainMenuManger>();
        if (manager!= null)
            manager.OnCancelTutorialMode();
        Invoke("resumeBgMusic", 3f);
    }

    public void movePopBackForcfully()
    {
        LeanTween.moveLocalX(this.gameObject, -2068, 1f);
    }

	public void OnCancel () {
        LeanTween.moveLocalX(this.gameObject,-2068, 1f);
        MainMenuManger manager = FindObjectOfType<MainMenuManger>();
        PlayerController player = FindObjectOfType<PlayerController>();

		// When a player exists, the HUD comes back only if it is alive, and the timer restarts
		// only online; in both cases only when a manager exists.
		if(player != null)
        {
            if (!player.AmIDead && manager != null)
                manager.hud.SetActive(true);
            if (!GameConstants.isOffLineMode && manager != null)
                manager.EnableTimer();
        }
        stopBgMusic();
   }

    public void OnCancelOffLine()
    {
        LeanTween.moveLocalX(this.gameObject, -2068, 1f);
        MainMenuManger manager = FindObjectOfType<MainMenuManger>();
        if (!FindObjectOfType<PlayerController>().AmIDead && manager != null)
            manager.hud.SetActive(true);

        stopBgMusic();
    }
}
