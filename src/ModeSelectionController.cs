/*
 * Runs the mode-selection panel and its gem shop. Playing online costs 100 gems; without a network
 * an offline match starts instead, and with too few gems the gems screen slides in. Gems can be
 * earned from a rewarded video through AddGems or bought in-app through the InAppHandler events.
 * Both routes open the reward screen and set a PlayerPrefs flag that RewardScreenController reads
 * to choose its label.
 */
using UnityEngine;
using UnityEngine.UI;
using Hyper.ProTutor;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using Tapdaq;

public class ModeSelectionController : MonoBehaviour
{

    // # Variables

    public GameObject onlineBtn;

    public TransitionScale scale;

    public GameObject GemsScreen;
    
    public Text gemsCount;
    public Text CoinsCount;

    public GameObject RewardScreen;

    public Text gemsText;

    public Text AdBtnText;

    /// <summary>
    /// Makes sure only the first press without a ready video asks Tapdaq to load one.
    /// </summary>
    private bool isRewardedAdRequestSent;

    static System.Action xp;

    // # Methods

    // Use this for initialization
    void Start()
    {
        gemsCount.text = PreferenceManager.getGems().ToString();
        CoinsCount.text = PlayerPrefs.GetInt("TotalCoins", 0).ToString();
        GAManager.Instance.LogDesignEvent("ModeSelection:Start");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPlay()
    {
        // Without a network the offline match starts instead, for no gems: LOADING takes its offline
        // branch.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameConstants.isOffLineMode = true;
            MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
        }
        else if (PreferenceManager.getGems()>=100)
        {
            // The 100 gems are taken off before the Photon scene loads.
            PreferenceManager.setGems(PreferenceManager.getGems()-100);
            // Missions and the offline match leave offline mode set; the online match is not offline.
            GameConstants.isOffLineMode = false;
			GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "ModeSelectionOnline", 0);
			GAManager.Instance.LogDesignEvent("ModeSelection:Online");
            UnityEngine.SceneManagement.SceneManager.LoadScene("Photon");
        }
        else
        {
            GemsScreen.SetActive(true);
            LeanTween.moveLocalY(GemsScreen, 0, 1f);
        }
        // Cleared in every branch.
        GameConstants.isTutorialMode = false;
    }

    public void OnPlayOffline()
    {
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.LEVELSELECTION);
		GameConstants.isTutorialMode = true;
		GAManager.Instance.LogDesignEvent("ModeSelection:Offline");
    }

    public void ScaleBtn()
    {
        scale.enabled = false;
    }

    /// <summary>
    /// When a video is ready, AddGems is passed as the reward callback. Otherwise the button shows
    /// a notice that DisableText clears one second later.
    /// </summary>
    public void WatchAd()
    {
        if (TapdaqManager.Instance.IsRewardedAdReady())
        {
           TapdaqManager.Instance.ShowRewardedVideo(AddGems);
			GAManager.Instance.LogDesignEvent("GetGems:WatchVideo:Show");
        }
        else
        {
            if (!isRewardedAdRequestSent)
            {
                TapdaqManager.Instance.LoadAd(AdTypes.Rewarded);
                isRewardedAdRequestSent = true;
            }
			GAManager.Instance.LogDesignEvent("GetGems:WatchVideo:NotAvailable");
            AdBtnText.text = "Ad not Available";
            Invoke("DisableText", 1f);
        }
    }

    public void DisableText()
    {
        AdBtnText.text = string.Empty;
    }

    public void InAppBtn()
    {
        InAppHandler.Purchase_Gems();
		GAManager.Instance.LogDesignEvent("GetGems:IAP:Clicked");
        // Removed first, so a screen listens once however often it is pressed.
        InAppHandler.InAppSuccess -= OnGemsPurchased;
        InAppHandler.InAppSuccess += OnGemsPurchased;
        InAppHandler.InAppFailed -= OnGemsPurchaseFailed;
        InAppHandler.InAppFailed += OnGemsPurchaseFailed;
    }

    /// <summary>
    /// GemsIAP = 1 tells RewardScreenController to show +1000; it clears the flag once it has read
    /// it.
    /// </summary>
    void OnGemsPurchased()
    {
        gemsCount.text = PreferenceManager.getGems().ToString();
        MenuManager.Instance.LoadRewardScreen();
        PlayerPrefs.SetInt("GemsIAP", 1);

        GAManager.Instance.LogDesignEvent("GetGems:IAP:Success");
    }

    void OnGemsPurchaseFailed()
    {
        GAManager.Instance.LogDesignEvent("GetGems:IAP:Failed");
    }

    // A screen that is gone no longer listens for a purchase result.
    void OnDestroy()
    {
        InAppHandler.InAppSuccess -= OnGemsPurchased;
        InAppHandler.InAppFailed -= OnGemsPurchaseFailed;
    }

    /// <summary>
    /// Slides the panel down off screen to y = -1227 and re-enables the online button on
    /// CharacterSelectionController.
    /// </summary>
    public void OnBack(bool afterReward=false)
    {
        LeanTween.moveLocalY(gameObject, -1227, 1);

        FindObjectOfType<CharacterSelectionController>().OnlineBtn.GetComponent<Button>().interactable = true;

		// afterReward is true when closing after a reward, so no cancel event is logged.
		if (!afterReward)
		{
			GAManager.Instance.LogDesignEvent("GetGems:Cancel");
		}
    }

    /// <summary>
    /// Adds 100 gems and sets WatchAdd so the reward screen shows +100. It then loads the next
    /// rewarded video and closes the panel without logging a cancel.
    /// </summary>
    public void AddGems(TDVideoReward reward)
    {
        PlayerPrefs.SetInt("WatchAdd", 1);
        PreferenceManager.setGems(PreferenceManager.getGems() + 100);
        FindObjectOfType<CharacterSelectionController>().UpdateGems();
        TapdaqManager.Instance.LoadAd(AdTypes.Rewarded);
        MenuManager.Instance.LoadRewardScreen();
        OnBack(true);
    }
}
