/*
 * Static getters and setters over PlayerPrefs int keys, where every getter returns 0 for a key
 * that was never written. HasBeenThroughTutorial stores its bool as 1 or 0, and SelectedCharacter
 * passes its int through unchanged. setIsOnlineMode takes no argument and only ever writes 1, so
 * nothing in this class turns online mode off again. Character unlocks are kept under one key per
 * index.
 */
using UnityEngine;

/// <summary>
/// Saved progress, each value under its own PlayerPrefs key.
/// </summary>
public static class PreferenceManager
{
    public static int getLevelsPlayed()
    {
        return PlayerPrefs.GetInt("LevelsPlayed", 0);
    }

    public static void setLevelsPlayed(int levels)
    {
        PlayerPrefs.SetInt("LevelsPlayed", levels);
    }

    public static int getGems()
    {
        return PlayerPrefs.GetInt("Gems", 0);
    }

    public static void setGems(int gems)
    {
        PlayerPrefs.SetInt("Gems", gems);
    }

    // 1 once online mode is unlocked.
    public static int getIsOnlineMode()
    {
        return PlayerPrefs.GetInt("IsOnlineMode", 0);
    }

    public static void setIsOnlineMode()
    {
        PlayerPrefs.SetInt("IsOnlineMode", 1);
    }

    public static int getShootingTutorial()
    {
        return PlayerPrefs.GetInt("ShootingTutorial", 0);
    }

    public static bool HasBeenThroughTutorial
    {
        // Any stored value other than 1, such as 2, reads as false.
        get { return PlayerPrefs.GetInt("TutorialDone", 0) == 1; }
        set { PlayerPrefs.SetInt("TutorialDone", value ? 1 : 0); }
    }

    public static int SelectedCharacter
    {
        get { return PlayerPrefs.GetInt("SelectedCharacter", 0); }
        set { PlayerPrefs.SetInt("SelectedCharacter", value); }
    }

    public static void UnlockCharacter(int index)
    {
        PlayerPrefs.SetInt("CharacterUnlocked" + index, 1);
    }

    // Characters 0 to 3 are free; the others are sold through InAppHandler.
    public static bool IsCharacterUnlocked(int index)
    {
        // Negative indices also pass the first test; index 6 counts as unlocked only if
        // "CharacterUnlocked6" holds 1.
        return index < 4 || PlayerPrefs.GetInt("CharacterUnlocked" + index, 0) == 1;
    }
}
