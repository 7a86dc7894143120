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
