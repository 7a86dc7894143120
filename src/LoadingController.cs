/*
 * Sends the player on from the loading screen: to the OffLineMode scene for offline play outside
 * tutorial mode, otherwise to the TutorialMode scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using KBHTList;

public class LoadingController : MonoBehaviour
{
    public AudioSource sound;

    // Use this for initialization
    void Start()
    {
        if (GameConstants.isOffLineMode && !GameConstants.isTutorialMode)
        {
            SceneManager.LoadScene("OffLineMode");
        }
        else
        {
            if (!GameConstants.isTutorialMode)
            {
                sound.Play();
            }
            if (PreferenceManager.getLevelsPlayed() < 5)
            {
                // With fewer than five levels played, the next unplayed level (levelsPlayed + 1)
                // replaces any selected level.
                GameConstants.selectedLevel = PreferenceManager.getLevelsPlayed() + 1;
            }
            SceneManager.LoadScene("TutorialMode");
        }
        
    }
    // Update is called once per frame
    void Update()
    {
    }
}
