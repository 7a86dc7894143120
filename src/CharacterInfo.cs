using UnityEngine;

/// <summary>
/// One selectable character. The Player prefab's name is also its name in Resources.
/// </summary>
[System.Serializable]
public class CharacterInfo
{
    public GameObject Player;
}
