using UnityEngine;
using UnityEngine.UI;
using Hyper.ProTutor;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using Prime31;

public class LevelSelectionController : MonoBehaviour
{
    // # Variables
    public GameObject[] lockBtn;
    public GameObject[] lvlNum;

    public GameObject LoadingImage;

    public Sprite selectedSprit;

    public GameObject infinityLockBtn;
    public GameObject InfinityTest;

    // Use this for initialization
    void Start()
    {
        int levelsPlayed = PreferenceManager.getLevelsPlayed();

        // Indexes 1 to levelsPlayed are unlocked, up to the last button.
        int lastUnlocked = Mathf.Min(levelsPlayed, lockBtn.Length - 1);
        for (int i = 1; i <= lastUnlocked; i++)
        {
            lockBtn[i].SetActive(false);
            lvlNum[i].SetActive(true);
        }

        // The entry at index levelsPlayed, or the last button past it, gets the highlight sprite.
        lockBtn[lastUnlocked].GetComponentInParent<Image>().sprite = selectedSprit;

        if(PreferenceManager.getLevelsPlayed() >= 10)
        {
            infinityLockBtn.SetActive(false);
            InfinityTest.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // # Methods
    public void SelectedLvl(int lvl)
    {
        // Level lvl is playable when lockBtn[lvl - 1] is hidden. Example: level 3 checks
        // lockBtn[2].
        if (!lockBtn[lvl - 1].activeSelf)
        {
            stopBgMusic();
            GameConstants.selectedLevel = lvl;
            SceneManager.LoadScene("TutorialMode");
            LoadingImage.SetActive(true);
        }
        
    }

    public void OnInfinite()
    {
        // Starts at the level after the highest one played.
        GameConstants.selectedLevel = PreferenceManager.getLevelsPlayed() + 1;
		FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(false);
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
        stopBgMusic();
    }

    public void OnBack()
    {
		MenuManager.Instance.OnBack();
    }

    public void stopBgMusic()
    {
        FindObjectOfType<MenuManager>().stopBgSound();
    }

}
