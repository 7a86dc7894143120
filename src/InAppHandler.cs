/*
 * Handles Google Play in-app billing through the Prime31 GoogleIAB plugin. It initializes billing
 * once, and when billing is supported it queries the inventory so that owned products are granted
 * again. Every purchase or restored item is sent to the game server for verification. Only a
 * verified SKU is applied: gems are consumed and credited, and characters are unlocked in
 * PreferenceManager. A business event is logged for every matching product. UI code subscribes to
 * the static InAppSuccess and InAppFailed events, which are raised once per result and then
 * cleared.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;
using System;

public class InAppHandler : MonoBehaviour
{
    /// <summary>
    /// Product IDs sent to Google Play and matched against verified SKUs; the number in each ID
    /// does not follow the constant's name, so go by the value.
    /// </summary>
    public const string InAppID_Gems = "cbr.gems";
    public const string InAppID_Char = "cbr.ch1";
    public const string InAppID_Char1 = "cbr.ch2";
    public const string InAppID_Char2 = "cbr.ch6";
    public const string InAppID_Char3 = "cbr.ch4";
    public const string InAppID_Char4 = "cbr.ch5";
    public const string InAppID_Char5 = "cbr.ch3";
    public const string InAppID_Char6 = "cbr.ch7";
    public const string InAppID_Samba = "cbr.dm1";
    public const string InAppID_BestMate = "cbr.dm2";
    public const string InAppID_Khalbali = "cbr.dm3";
    public const string InAppID_CatClaws = "cbr.dm4";

    /// <summary>
    /// Gems credited for each verified gems purchase.
    /// </summary>
    public const int Gems = 1000;

    /// <summary>
    /// Static, so billing is initialized at most once per process even if several handlers exist or
    /// initialize is called from elsewhere.
    /// </summary>
    static bool initialized = false;
    /// <summary>
    /// Starting with an empty delegate lets the code invoke the events without a null check, and
    /// each reset also drops all earlier subscribers.
    /// </summary>
    public static event Action InAppSuccess = delegate { };
    public static event Action InAppFailed = delegate { };
	void Start()
	{
        // Keeps the handler, and with it the billing event subscriptions, alive across scene
        // loads.
        DontDestroyOnLoad(this);  
		initialize();
	}
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// OnEnable has already subscribed to the manager events before Start calls this, so the
    /// billing-supported callback that follows init is caught.
    /// </summary>
    public static void initialize()
    {

        if (!initialized)
        {
            string PK = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
            GoogleIAB.init(PK);
            Debug.Log("after init");
            initialized = true;
        }
        else
        {
            Debug.Log("InAppHandler: InApp Already initialized.");
        }
    }
    #region inapp subscription
    void OnEnable()
    {
        // Listen to all events for illustration purposes
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }


    /// <summary>
    /// Removes exactly the handlers added in OnEnable, so re-enabling does not double-subscribe.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }


    /// <summary>
    /// Restores ownership as soon as billing works, by querying the inventory rather than waiting
    /// for a purchase.
    /// </summary>
    void billingSupportedEvent()
    {
        Debug.Log("InAppHandler: billingSupportedEvent");
		RestorePurchases();
	}
	
	
	void billingNotSupportedEvent( string error )
	{
        Debug.Log("InAppHandler: billingNotSupportedEvent: " + error);
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
        Debug.Log("InAppHandler: purchaseSucceededEvent: " + purchase);
	}
	
	
	/// <summary>
	/// Each owned purchase goes through the same server verification as a new one, so restored
	/// characters are unlocked again and an unconsumed gems purchase is credited and consumed.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
        Debug.Log(string.Format("InAppHandler: queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Utils.logObject( purchases );
		Utils.logObject( skus );
		for (int i=0; i<purchases.Count; i++)
		{
			GooglePurchase purchase = purchases[i];
			verifyReceiptForAndroid(purchase.originalJson, purchase.signature);
		}
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log("InAppHandler: queryInventoryFailedEvent: " + error);
	}

	
	/// <summary>
	/// The server callback receives a status code, a message and the SKU. Only on Success is the
	/// product applied through updateDataOnInAppSuccess. The IAP screen is closed in both branches,
	/// but a failure here does not raise InAppFailed.
	/// </summary>
	public void verifyReceiptForAndroid(string purchaseData, string signature)
	{
        Debug.Log("InAppHandler: verifyReceiptForAndroid. purchaseData: " + purchaseData + ", signature: " + signature);

        ServerCallHandler.VerifyInappPurchase(this, purchaseData, signature, (ServerConstants.ResponceStatusCodes code, string msg, string sku) =>
                                              {
			Debug.Log("RA: "+sku);
                                                  if (code == ServerConstants.ResponceStatusCodes.Success)
                                                  {
                                                      ServerCallHandler.PrintMessageInLog("Verification Success: " + msg);
                                                      Debug.Log("InAppHandler: Purchase successful with Product_id: " + sku);
                                                      updateDataOnInAppSuccess(sku, purchaseData, signature);
                                                      SingeltonBase<MenuManager>.Instance.DestroyIAPScreen();
                                                  }
                                                  else
                                                  {
                                                      ServerCallHandler.PrintMessageInLog("InAppHandler: Verification Failed: " + msg);
                                                      Debug.Log("InAppHandler: Verification Failed: " + sku);
                                                      SingeltonBase<MenuManager>.Instance.DestroyIAPScreen();
                                                  }

                                              });
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
        Debug.Log("InAppHandler: consumePurchaseSucceededEvent: " + purchase);
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
        Debug.Log("InAppHandler: consumePurchaseFailedEvent: " + error);
	}

    /// <summary>
    /// Matches on the error text. For "Item Already Owned" an inventory query is started, and its
    /// result is handled later by queryInventorySucceededEvent.
    /// </summary>
    void purchaseFailedEvent(string error, int errorCode)
    {
        Debug.Log("InAppHandler: purchaseFailedEvent: " + error);
        if (error.Contains("Item Already Owned"))
        {
            Debug.Log("InAppHandler: Item Already Owned, now querying");
            RestorePurchases();
        }

        // This is raised for every failure, including Already Owned, before any restore result
        // arrives; Already Owned keeps the success listeners for the restore that follows.
        InAppFailed();
        InAppFailed = delegate { };
        if (!error.Contains("Item Already Owned"))
            InAppSuccess = delegate { };
        // The IAP screen is closed for every failure, including Already Owned.
        SingeltonBase<MenuManager>.Instance.DestroyIAPScreen();

    }
	/// <summary>
	/// A new purchase arrives here with its raw data and signature and is applied only after server
	/// verification.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log("InAppHandler: purchaseCompleteAwaitingVerificationEvent. purchaseData: "+ purchaseData +", signature: "+ signature);
		verifyReceiptForAndroid(purchaseData, signature);
	}

    /// <summary>
    /// The SKU is compared against every product ID in turn, and at most one matches. A gems
    /// purchase is consumed so it can be bought again, then 1000 is added to the stored total, for
    /// example 250 becomes 1250. Character IDs unlock character indices 4 to 10. The four remaining
    /// IDs only log a business event, with 99 or 199 as the first argument.
    /// </summary>
    private void updateDataOnInAppSuccess(string purchase, string receipt, string signature)
    {
        if (purchase.Equals(InAppID_Gems))
        {
            Debug.Log("InAppHandler: purchase : cbr.gems");
            // increment gold			
            GoogleIAB.consumeProduct(InAppID_Gems);
            PreferenceManager.setGems(PreferenceManager.getGems() + Gems);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "Gems", InAppID_Gems, receipt, signature);
        }
        if (purchase.Equals(InAppID_Char))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch1");

			PreferenceManager.UnlockCharacter(5);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "Punk", InAppID_Char, receipt, signature);

        }
        if (purchase.Equals(InAppID_Char1))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch2");

			PreferenceManager.UnlockCharacter(4);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "Robber", InAppID_Char1, receipt, signature);
        }
        if (purchase.Equals(InAppID_Char2))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch6");

			PreferenceManager.UnlockCharacter(6);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(199, "Mathew", InAppID_Char2, receipt, signature);
        }
        if (purchase.Equals(InAppID_Char3))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch4");

			PreferenceManager.UnlockCharacter(7);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(199, "Terrorist", InAppID_Char3, receipt, signature);
        }
        if (purchase.Equals(InAppID_Char4))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch5");

			PreferenceManager.UnlockCharacter(8);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(199, "Mr.Skele", InAppID_Char4, receipt, signature);
        }
        if (purchase.Equals(InAppID_Char5))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch3");

			PreferenceManager.UnlockCharacter(9);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "SSG", InAppID_Char5, receipt, signature);
        }
        if (purchase.Equals(InAppID_Char6))
        {
            Debug.Log("InAppHandler: purchase : cbr.ch7");

			PreferenceManager.UnlockCharacter(10);
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "Tourist", InAppID_Char6, receipt, signature);
        }
        if (purchase.Equals(InAppID_Samba))
        {
            Debug.Log("InAppHandler: purchase : cbr.dm1");

            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "Flippin'Sexy", InAppID_Samba, receipt, signature);
        }
        if (purchase.Equals(InAppID_BestMate))
        {
            Debug.Log("InAppHandler: purchase : cbr.dm2");
            
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "Breakin", InAppID_BestMate, receipt, signature);
        }
        if (purchase.Equals(InAppID_Khalbali))
        {
            Debug.Log("InAppHandler: purchase : cbr.dm3");

            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "BestMate", InAppID_Khalbali, receipt, signature);
        }
        if (purchase.Equals(InAppID_CatClaws))
        {
            Debug.Log("InAppHandler: purchase : cbr.dm4");
            
            SingeltonBase<GAManager>.Instance.LogBusinessEvent(99, "TakeTheL", InAppID_CatClaws, receipt, signature);
        }

        // Raised for any verified SKU, even one that matches none of the IDs above.
        InAppSuccess();
        // Both lists are cleared after each purchase result, so listeners must subscribe again before
        // every purchase.
        InAppSuccess = delegate { };
        InAppFailed = delegate { };


    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Each purchase method only starts the Google flow. The outcome arrives later through
    /// purchaseCompleteAwaitingVerificationEvent or purchaseFailedEvent, so callers should
    /// subscribe to InAppSuccess or InAppFailed before calling.
    /// </summary>
    public static void Purchase_Gems()
    {
        GoogleIAB.purchaseProduct(InAppID_Gems);
    }
    public static void Purchase_Char()
    {
        GoogleIAB.purchaseProduct(InAppID_Char);
    }
    public static void Purchase_Char1()
    {
        GoogleIAB.purchaseProduct(InAppID_Char1);
    }
    public static void Purchase_Char2()
    {
        GoogleIAB.purchaseProduct(InAppID_Char2);
    }
    public static void Purchase_Char3()
    {
        GoogleIAB.purchaseProduct(InAppID_Char3);
    }
    public static void Purchase_Char4()
    {
        GoogleIAB.purchaseProduct(InAppID_Char4);
    }
    public static void Purchase_Char5()
    {
        GoogleIAB.purchaseProduct(InAppID_Char5);
    }
    public static void Purchase_Char6()
    {
        GoogleIAB.purchaseProduct(InAppID_Char6);
    }
    public static void Purchase_Samba()
    {
        GoogleIAB.purchaseProduct(InAppID_Samba);
    }
    public static void Purchase_BestMate()
    {
        GoogleIAB.purchaseProduct(InAppID_BestMate);
    }
    public static void Purchase_Khalbhali()
    {
        GoogleIAB.purchaseProduct(InAppID_Khalbali);
    }
    public static void Purchase_CatClaws()
    {
        GoogleIAB.purchaseProduct(InAppID_CatClaws);
    }
    #endregion


    /// <summary>
    /// Queries all twelve product IDs; owned items come back in queryInventorySucceededEvent and
    /// are verified there.
    /// </summary>
    void RestorePurchases()
    {
        GoogleIAB.queryInventory(new string[]
                                 { 
            InAppID_Gems,
          
            InAppID_Char,

            InAppID_Char1,

            InAppID_Char2,

            InAppID_Char3,

            InAppID_Char4,

            InAppID_Char5,

            InAppID_Char6,

            InAppID_Samba,

            InAppID_BestMate,

            InAppID_Khalbali,

            InAppID_CatClaws


        }
        );

    }
}
