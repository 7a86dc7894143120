using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows one menu screen at a time: a state's screen is the Resources prefab of the state's name, made under
/// the manager. The states left behind are kept for OnBack. The popup and the reward screen are overlays.
/// A screen belongs to the scene it was shown in.
/// </summary>
public class MenuManager : SingeltonBase<MenuManager>
{
    public enum MenuStates
    {
        MAINMENU,
        CHARACTERSELECTION,
        LEVELSELECTION,
        LOADING,
        LEVELCOMPLETE,
        POPUP,
        RATEUS,
        LEVELFAIL
    }

    public AudioSource bgSound;
    public MenuStates currentState;

    private GameObject currentScreen;
    private GameObject rewardScreen;
    private GameObject popupScreen;
    private Stack<MenuStates> previousStates = new Stack<MenuStates>();

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            LoadMenu(MenuStates.MAINMENU);
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    // Another scene loaded: the screens shown in the last one go, with the states left behind.
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Destroy(currentScreen);
        Destroy(popupScreen);
        DestroyRewardScreen();
        previousStates.Clear();
    }

    public void LoadMenu(MenuStates state)
    {
        // The popup is shown over the current screen, which stays; it is not part of the back stack.
        if (state == MenuStates.POPUP)
        {
            Destroy(popupScreen);
            popupScreen = ShowScreen(state.ToString());
            return;
        }
        if (currentScreen != null)
        {
            previousStates.Push(currentState);
            Destroy(currentScreen);
        }
        currentState = state;
        currentScreen = ShowScreen(state.ToString());
    }

    public void OnBack()
    {
        if (previousStates.Count > 0)
        {
            Destroy(currentScreen);
            currentState = previousStates.Pop();
            currentScreen = ShowScreen(currentState.ToString());
        }
    }

    public void LoadRewardScreen()
    {
        DestroyRewardScreen();
        rewardScreen = ShowScreen("REWARD");
    }

    public void DestroyRewardScreen()
    {
        if (rewardScreen != null)
        {
            Destroy(rewardScreen);
        }
    }

    /// <summary>
    /// The purchase screen is the gems screen of the mode selection.
    /// </summary>
    public void DestroyIAPScreen()
    {
        ModeSelectionController modeSelection = FindObjectOfType<ModeSelectionController>();
        if (modeSelection != null && modeSelection.GemsScreen != null)
        {
            modeSelection.GemsScreen.SetActive(false);
        }
    }

    public void stopBgSound()
    {
        if (bgSound)
        {
            bgSound.Stop();
        }
    }

    public void ResumeBgSound()
    {
        if (bgSound)
        {
            bgSound.Play();
        }
    }

    private GameObject ShowScreen(string prefabName)
    {
        Object prefab = Resources.Load(prefabName);
        if (prefab == null)
        {
            return null;
        }
        GameObject screen = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
        screen.transform.SetParent(transform, false);
        return screen;
    }
}
