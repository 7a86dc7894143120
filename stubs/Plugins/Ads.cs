// Stand-in for the ad plug-ins (Tapdaq and the ad handlers): no ad network; ads are printed and calls recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdTypes { Banner, Interstitial, Video, Rewarded }

namespace Tapdaq
{
    public class TDVideoReward { }
}

public class TapdaqManager
{
    static TapdaqManager instance;
    static TapdaqManager() { Host.OnReset += () => instance = null; }
    public static TapdaqManager Instance => instance ??= new TapdaqManager();

    bool rewardedReady;

    public void LoadAd(AdTypes type)
    {
        // In this stub a rewarded ad is ready as soon as LoadAd returns, with no network request,
        // where the ad network loads ads asynchronously.
        if (type == AdTypes.Rewarded) rewardedReady = true;
        Debug.Log("Tapdaq: loaded " + type + " ad");
    }

    public bool IsRewardedAdReady() => rewardedReady;

    public void ShowRewardedVideo(Action<Tapdaq.TDVideoReward> callback)
    {
        if (!rewardedReady) { Debug.Log("Tapdaq: no rewarded video is ready"); return; }
        Debug.Log("Tapdaq: showing rewarded video");
        rewardedReady = false;
        callback?.Invoke(new Tapdaq.TDVideoReward());
    }
}

public class TGBTapdaqHandler
{
    static TGBTapdaqHandler instance;
    static TGBTapdaqHandler() { Host.OnReset += () => instance = null; }
    public static TGBTapdaqHandler Instance => instance ??= new TGBTapdaqHandler();

    public List<string> Calls = new List<string>();

    public void ShowAd() => Record("ShowAd", "showing interstitial ad");
    public void ShowLevelEndAd() => Record("ShowLevelEndAd", "showing level-end ad");
    public void CloseMenuAd() => Record("CloseMenuAd", "closing menu ad");
    public void ShowCrossPromotionOnNoInventory(int count) =>
        Record("ShowCrossPromotionOnNoInventory", "showing cross-promotion (no inventory), count " + count);

    void Record(string call, string what)
    {
        Calls.Add(call);
        Debug.Log("Tapdaq: " + what);
    }
}

public class Admanager
{
    static Admanager instance;
    static Admanager() { Host.OnReset += () => instance = null; }
    public static Admanager Instance => instance ??= new Admanager();

    public List<string> Calls = new List<string>();

    public void showAd()
    {
        Calls.Add("showAd");
        Debug.Log("Admanager: showing interstitial ad");
    }
}
