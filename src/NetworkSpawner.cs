using System.Collections;
using UnityEngine;

/// <summary>
/// The online match's spawner. Each match begins in its sandbox phase; the local player is spawned
/// and, once its scripts have started, given the player role. On the master client the match's
/// weapons are laid out, when the scene has a WeaponSpawnController. Then the bots join in the
/// current phase.
/// </summary>
public class NetworkSpawner : MonoBehaviour
{
    public int bots = 3;

    void Awake()
    {
        GameConstants.sandBoxMode = true;
        GameConstants.shouldStartStormEye = false;
        GameConstants.aliveCount = 0;
    }

    IEnumerator Start()
    {
        CharacterInfo[] characters = SingeltonBase<CharacterInfoManager>.Instance.characters;
        GameObject player = Instantiate(Resources.Load(characters[PreferenceManager.SelectedCharacter].Player.name), Vector3.zero, Quaternion.identity) as GameObject;
        player.GetComponent<PlayerInputController>().isLocal = true;
        yield return null;
        player.GetComponent<PlayerBehaviorController>().setPlayerBehavior();
        WeaponSpawnController weaponSpawn = FindObjectOfType<WeaponSpawnController>();
        if (PhotonNetwork.isMasterClient && weaponSpawn != null)
        {
            weaponSpawn.randomize();
            weaponSpawn.spawnWeapons();
        }
        for (int i = 0; i < bots; i++)
        {
            GameObject bot = Instantiate(Resources.Load(characters[i + 1].Player.name), new Vector3(i * 3f - 3f, 0f, 10f), Quaternion.identity) as GameObject;
            bot.GetComponent<AiController>().isEnemy = true;
            bot.GetComponent<PlayerController>().playerData.isSandBoxPl = GameConstants.sandBoxMode;
            bot.AddComponent<BotBehaviorController>();
            bot.GetComponent<PlayerBehaviorController>().setNPCInfo();
        }
    }
}
