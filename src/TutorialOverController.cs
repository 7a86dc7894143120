/*
 * Handles the screen shown after a tutorial: it logs analytics progress, shows an ad when Next is
 * pressed, and opens the loading menu two seconds later.
 */
using UnityEngine;
using Hyper.ProTutor;
using GameAnalyticsSDK;
using Tapdaq;

public class TutorialOverController : MonoBehaviour
{
	// Use this for initialization
	void Start () {
        if(PreferenceManager.HasBeenThroughTutorial)
        {
            GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "Tutorial2End", 0);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnNext()
    {
        TGBTapdaqHandler.Instance.ShowAd();
        // A shooting-tutorial value of 0 means the first tutorial just ended; any other value logs
        // the second.
        if (PreferenceManager.getShootingTutorial()==0)
        {
            GAManager.Instance.LogProgressionEvent(GAProgressionStatus.Start, "USM", "Start", "Tutorial1Next", 0);
        }
        else
        {
            GAManager.Instance.LogProgressionEvent(GAProgressionStatus.Start, "USM", "Start", "Tutorial2Next", 0);
        }
       
        Invoke("LoadNext", 2f);
    }

    void LoadNext()
    {

        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
    }
}
