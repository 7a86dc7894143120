using UnityEngine;

/// <summary>
/// One gun. player is whoever holds it: the player, or a bot for a bot's gun.
/// </summary>
public class FireController : MonoBehaviour
{
    public AudioSource firingSound;
    public GameObject player;
    public Rotate cylinder;
    public float range = 20f;
    public float damage = 30f;

    public bool isAssult;
    public bool isPistle;
    public bool isFire;
    public bool isCrossBow;
    public bool isGernade;
    public bool isRocket;

    /// <summary>
    /// Fires one shot: spends a round of this weapon's ammo and hits the first live hostile bot in range in
    /// front of the holder. With no ammo left it does not fire.
    /// </summary>
    public void fireBullets()
    {
        if (!TakeRound(player.GetComponent<AmmoController>()))
        {
            return;
        }
        firingSound.Play();
        AiController bot = FindTarget();
        if (bot == null)
        {
            return;
        }
        if (isRocket)
        {
            bot.EnemyHitWithRpg(player);
        }
        else if (isGernade)
        {
            bot.EnemyHitWithGernade(player);
        }
        else
        {
            bot.EnemyHitWithBullet(player, damage);
        }
    }

    /// <summary>
    /// A bot's gun: hits the player when in range.
    /// </summary>
    public void EnemyFiring()
    {
        GameObject target = GameObject.FindGameObjectWithTag("Player");
        if (target != null && Vector3.Distance(target.transform.position, player.transform.position) <= range)
        {
            target.GetComponent<PlayerAnimatorController>().EnemyHitWithBullet(player, damage);
        }
    }

    public void setCylinder(bool spin)
    {
        if (cylinder)
        {
            cylinder.enabled = spin;
        }
    }

    private bool TakeRound(AmmoController ammo)
    {
        if (isAssult && ammo.AmmoCount > 0)
        {
            ammo.AmmoCount--;
        }
        else if (isPistle && ammo.pistleAmmo > 0)
        {
            ammo.pistleAmmo--;
        }
        else if (isFire && ammo.flameThrowerAmmoCount > 0)
        {
            ammo.flameThrowerAmmoCount--;
        }
        else if (isCrossBow && ammo.CrossBowAmmo > 0)
        {
            ammo.CrossBowAmmo--;
        }
        else if (isGernade && ammo.GernadeAmmo > 0)
        {
            ammo.GernadeAmmo--;
        }
        else if (isRocket && ammo.RocketAmmo > 0)
        {
            ammo.RocketAmmo--;
        }
        else
        {
            return false;
        }
        return true;
    }

    private AiController FindTarget()
    {
        foreach (string tag in new string[] { "Enemy", "NPC" })
        {
            foreach (GameObject character in GameObject.FindGameObjectsWithTag(tag))
            {
                AiController bot = character.GetComponentInParent<AiController>();
                Vector3 toBot = bot.transform.position - player.transform.position;
                if (bot.isEnemy && !bot.isDead && toBot.magnitude <= range && Vector3.Dot(toBot, player.transform.forward) > 0f)
                {
                    return bot;
                }
            }
        }
        return null;
    }
}
