using UnityEngine;

/// <summary>
/// Singleton, through SingeltonBase, that holds the characters array.
/// </summary>
public class CharacterInfoManager : SingeltonBase<CharacterInfoManager>
{
    public CharacterInfo[] characters;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
