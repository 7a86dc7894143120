using UnityEngine;
using JalriTec;

public class PlayerAnimatorController : MonoBehaviour
{
    public bool block;
    public bool gunTaken;
    public bool jumpToTarget;
    public bool isPlayerFalling;
    public int initialHealth;
    public Stats PlayerStats;

    void Awake()
    {
        PlayerStats = GetComponent<Stats>();
    }

    void Start()
    {
        initialHealth = PlayerStats.health;
    }

    /// <summary>
    /// A bot's melee hit, handed to the player's own AiController, which checks the block.
    /// </summary>
    public void GetHit(int hitType, float damage)
    {
        GetComponent<AiController>().GetHit(hitType, damage, null);
    }

    public void EnemyHitWithBullet(GameObject attacker, float damage)
    {
        GetComponent<AiController>().EnemyHitWithBullet(attacker, damage);
    }

    /// <summary>
    /// Storm damage outside the circle; sets the HUD bar and kills the player at 0.
    /// </summary>
    public void stormEyeDecreaseHealth(float damage)
    {
        if (PlayerStats.health <= 0)
        {
            return;
        }
        GameUtils.EnemyBulletDamage(PlayerStats, damage);
        Transform bar = FindObjectOfType<HudContol>().playerHealth;
        Vector3 scale = bar.localScale;
        scale.x = Mathf.Max(0f, (float)PlayerStats.health / initialHealth);
        bar.localScale = scale;
        if (PlayerStats.health <= 0)
        {
            GetComponent<PlayerController>().PlayerDeath(null);
        }
    }
}
