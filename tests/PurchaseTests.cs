/*
 * Tests in-app purchases, from the button press through billing, verification and granting to
 * analytics logging. GoogleIAB.MarkPaidForTest decides whether a product's purchase succeeds, and
 * Count counts exact matches in the recorded analytics events, which show whether a grant was
 * logged once or repeated. The handler persists across scenes and restores store-owned purchases
 * when the menu starts, which is why several tests load Menu and wait before buying. InAppSuccess
 * and InAppFailed are static events a test can subscribe to in order to count results.
 */
using System.Linq;
using GameAnalyticsSDK;
using Prime31;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    static int Count(string name) => GameAnalytics.Events.Count(e => e == name);

    // The player's way to the gems screen: main menu Play, then online Play without 100 gems.
    static ModeSelectionController OpenGemsScreen()
    {
        PreferenceManager.setLevelsPlayed(5);
        Host.LoadScene("Menu");
        Host.Frame();
        Find<MainMenuController>().OnPlay();
        Host.Frame();
        ModeSelectionController mode = Find<ModeSelectionController>();
        mode.OnPlay();
        return mode;
    }

    [Fact]
    public void BillingStartsOnceKeepsTheHandlerAndRestoresOwnedPurchases()
    {
        GoogleIAB.MarkPaidForTest(InAppHandler.InAppID_Char);
        // Owned in the store but not granted yet: nothing is unlocked until the menu starts
        // billing.
        InAppHandler.Purchase_Char(); // owned in the store before the game runs
        Host.Run(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("CharacterUnlocked5"));

        // Loading the menu restores the owned character and logs its business event once.
        Host.LoadScene("Menu");
        Host.Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("CharacterUnlocked5"));
        Assert.Equal(1, Count("Business:Punk:cbr.ch1:99"));

        // The handler survives the scene change, and a second menu load neither restarts billing
        // nor logs the restore again.
        Host.LoadScene("TutorialMode");
        Assert.NotNull(Find<InAppHandler>());
        Host.LoadScene("Menu");
        Host.Run(0.2f);
        Assert.Equal(1, Count("Business:Punk:cbr.ch1:99"));
    }

    [Fact]
    public void UnpaidThenPaidGemsPurchaseGrantsOnceAfterMenuLoadedAgain()
    {
        Host.LoadScene("Menu");
        Host.Run(0.2f);
        ModeSelectionController mode = OpenGemsScreen();
        // The two unpaid taps log a single failure between them; the later paid tap grants 1000
        // gems once and closes the screen.
        mode.InAppBtn();
        mode.InAppBtn();
        Host.Run(0.2f);
        GoogleIAB.MarkPaidForTest(InAppHandler.InAppID_Gems);
        mode.InAppBtn();
        Host.Run(0.2f);
        Assert.False(mode.GemsScreen.activeSelf);
        Assert.Equal(1000, PreferenceManager.getGems());
        Assert.Equal("1000", mode.gemsCount.text);
        Assert.Equal(1, Count("GetGems:IAP:Success"));
        Assert.Equal(1, Count("Business:Gems:cbr.gems:99"));
        Assert.Equal(1, Count("GetGems:IAP:Failed"));
        Assert.Equal("+1000", Find<RewardScreenController>().gemsText.text);
    }

    // A locked character unpaid, then paid; a free character has nothing to buy.
    [Theory]
    [InlineData(5, false, 0, 3, 1)]
    [InlineData(5, true, 1, 5, 0)]
    [InlineData(2, false, 0, 2, 0)]
    public void BuyActionBuysTheShownLockedCharacterOnlyWhenPaid(int shown, bool paid, int unlocked, int selected, int failures)
    {
        if (paid) GoogleIAB.MarkPaidForTest(InAppHandler.InAppID_Char);
        PreferenceManager.setLevelsPlayed(5);
        Host.LoadScene("Menu");
        Host.Frame();
        Find<MainMenuController>().OnPlay();
        Host.Run(0.2f);
        CharacterSelectionController selection = Find<CharacterSelectionController>();
        // Swipes start from character 0, so shown swipes reach that character.
        for (int i = 0; i < shown; i++) selection.OnSwipeNext();
        int failed = 0;
        // Counts failures only from the purchase below.
        InAppHandler.InAppFailed += () => failed++;
        selection.OnBuy();
        Host.Run(0.2f);
        Assert.Equal(unlocked, PlayerPrefs.GetInt("CharacterUnlocked" + shown));
        Assert.Equal(selected, PreferenceManager.SelectedCharacter);
        Assert.Equal(failures, failed);
    }

    [Theory]
    [InlineData("Purchase_Char", 5, "Business:Punk:cbr.ch1:99")]
    [InlineData("Purchase_Char1", 4, "Business:Robber:cbr.ch2:99")]
    [InlineData("Purchase_Char2", 6, "Business:Mathew:cbr.ch6:199")]
    [InlineData("Purchase_Char3", 7, "Business:Terrorist:cbr.ch4:199")]
    [InlineData("Purchase_Char4", 8, "Business:Mr.Skele:cbr.ch5:199")]
    [InlineData("Purchase_Char5", 9, "Business:SSG:cbr.ch3:99")]
    [InlineData("Purchase_Char6", 10, "Business:Tourist:cbr.ch7:99")]
    [InlineData("Purchase_Samba", -1, "Business:Flippin'Sexy:cbr.dm1:99")]
    [InlineData("Purchase_BestMate", -1, "Business:Breakin:cbr.dm2:99")]
    [InlineData("Purchase_Khalbhali", -1, "Business:BestMate:cbr.dm3:99")]
    [InlineData("Purchase_CatClaws", -1, "Business:TakeTheL:cbr.dm4:99")]
    public void PaidSkuUnlocksItsCharacterOrLogsItsDance(string purchase, int index, string business)
    {
        Host.LoadScene("Menu");
        Host.Run(0.2f);
        // The product ID is the third colon-separated field of the expected business event.
        GoogleIAB.MarkPaidForTest(business.Split(':')[2]);
        int successes = 0;
        InAppHandler.InAppSuccess += () => successes++;
        typeof(InAppHandler).GetMethod(purchase).Invoke(null, null);
        Host.Run(0.2f);
        Assert.Equal(1, successes);
        Assert.Equal(1, Count(business));
        // A character purchase unlocks only its own index; a dance (index -1) unlocks none of 0 to
        // 10.
        for (int i = 0; i <= 10; i++)
            Assert.Equal(i == index ? 1 : 0, PlayerPrefs.GetInt("CharacterUnlocked" + i));
    }

    [Fact]
    public void ItemAlreadyOwnedFailsAndRestoresTheOwnedCharacter()
    {
        PreferenceManager.setLevelsPlayed(5);
        Host.LoadScene("Menu");
        Host.Run(0.2f);
        GoogleIAB.MarkPaidForTest(InAppHandler.InAppID_Char1);
        InAppHandler.Purchase_Char1();
        Host.Run(0.2f);
        // Removing the local unlock leaves the store as the only way to get the character back.
        PlayerPrefs.DeleteKey("CharacterUnlocked4");
        int failures = 0, successes = 0;
        InAppHandler.InAppFailed += () => failures++;
        Find<MainMenuController>().OnPlay();
        Host.Run(0.2f);
        CharacterSelectionController selection = Find<CharacterSelectionController>();
        for (int i = 0; i < 4; i++) selection.OnSwipeNext();
        // Buying an owned character fails, but the failure still restores the unlock, selects
        // character 4 and logs a second business event.
        selection.OnBuy();
        Host.Run(0.2f);
        Assert.Equal(1, failures);
        Assert.Equal(1, PlayerPrefs.GetInt("CharacterUnlocked4"));
        Assert.Equal(4, PreferenceManager.SelectedCharacter);
        Assert.Equal(2, Count("Business:Robber:cbr.ch2:99"));

        // Any other failure drops the success listener: the next restore's success finds none.
        InAppHandler.InAppSuccess += () => successes++;
        // The unpaid purchase fails; the paid restore that follows still logs a third event, but
        // the success listener is no longer called.
        InAppHandler.Purchase_Char();
        Host.Run(0.2f);
        InAppHandler.Purchase_Char1();
        Host.Run(0.2f);
        Assert.Equal((0, 3), (successes, Count("Business:Robber:cbr.ch2:99")));
    }

    [Theory]
    [InlineData("cbr.gems", "forged")]
    [InlineData("cbr.ch1", "")]
    public void FailedVerificationGrantsNothingAndClosesTheScreen(string sku, string signature)
    {
        ModeSelectionController mode = OpenGemsScreen();
        Host.Frame();
        // A receipt with a bad or empty signature is rejected: no gems or character, no business
        // event, and the gems screen closes.
        Find<InAppHandler>().verifyReceiptForAndroid("{\"orderId\":\"GPA.0001\",\"productId\":\"" + sku + "\"}", signature);
        Host.Run(0.2f);
        Assert.False(mode.GemsScreen.activeSelf);
        Assert.Equal(0, PreferenceManager.getGems());
        Assert.Equal(0, PlayerPrefs.GetInt("CharacterUnlocked5"));
        Assert.DoesNotContain(GameAnalytics.Events, e => e.StartsWith("Business"));
    }
}
