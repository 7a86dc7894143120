using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Character selection: shows one character of CharacterInfoManager at a time. The shown character is
/// selected only when it is unlocked.
/// </summary>
public class CharacterSelectionController : MonoBehaviour
{
    // Set while a swipe is being handled.
    public bool flag;
    public GameObject OnlineBtn;
    public Text gemsText;
    public Text characterName;

    private int shownCharacter;

    // The purchase of each sold character, by its index; InAppHandler unlocks it once the purchase is verified.
    private static readonly System.Action[] purchases =
    {
        null, null, null, null, InAppHandler.Purchase_Char1, InAppHandler.Purchase_Char, InAppHandler.Purchase_Char2,
        InAppHandler.Purchase_Char3, InAppHandler.Purchase_Char4, InAppHandler.Purchase_Char5, InAppHandler.Purchase_Char6
    };

    void Start()
    {
        ShowCharacter(PreferenceManager.SelectedCharacter);
        UpdateGems();
    }

    public void OnSwipeNext()
    {
        ShowCharacter((shownCharacter + 1) % CharacterCount());
    }

    public void OnSwipePrevious()
    {
        ShowCharacter((shownCharacter + CharacterCount() - 1) % CharacterCount());
    }

    /// <summary>
    /// The buy action: starts the purchase of the locked character shown. Once the purchase is paid and
    /// verified, the character is unlocked and shown again, which selects it.
    /// </summary>
    public void OnBuy()
    {
        if (!PreferenceManager.IsCharacterUnlocked(shownCharacter))
        {
            // Removed first, so the screen listens once however often it is pressed.
            InAppHandler.InAppSuccess -= ShowPurchasedCharacter;
            InAppHandler.InAppSuccess += ShowPurchasedCharacter;
            purchases[shownCharacter]();
        }
    }

    private void ShowPurchasedCharacter()
    {
        ShowCharacter(shownCharacter);
    }

    // A screen that is gone no longer listens for a purchase result.
    void OnDestroy()
    {
        InAppHandler.InAppSuccess -= ShowPurchasedCharacter;
    }

    public void UpdateGems()
    {
        gemsText.text = PreferenceManager.getGems().ToString();
    }

    private int CharacterCount()
    {
        return CharacterInfoManager.Instance.characters.Length;
    }

    private void ShowCharacter(int index)
    {
        shownCharacter = index;
        characterName.text = CharacterInfoManager.Instance.characters[index].Player.name;
        if (PreferenceManager.IsCharacterUnlocked(index))
        {
            PreferenceManager.SelectedCharacter = index;
        }
        flag = false;
    }
}
