using UnityEngine;
using UnityEngine.UI;

public class RewardScreenController : MonoBehaviour
{
    public Text gemsText;

    // Use this for initialization
    void Start ()
    {
        //To check if gems are delivered from IAP or VideoAd
	    if (PlayerPrefs.GetInt("GemsIAP") == 1)
        {
            gemsText.text = "+1000";
            PlayerPrefs.SetInt("GemsIAP", 0);
        }
        else if(PlayerPrefs.GetInt("WatchAdd") == 1)
        {
            gemsText.text = "+100";
            PlayerPrefs.SetInt("WatchAdd", 0);
        }
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //Deletes the reward screen on pressing ThanksButton
    public void onThanks()
    {
        // Slides the screen off, then has MenuManager destroy it.
        LeanTween.moveLocalX(this.gameObject, -2000, 1f);
        MenuManager.Instance.DestroyRewardScreen();
    }
}
