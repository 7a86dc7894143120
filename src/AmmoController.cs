/*
 * Each frame copies the ammo of every owned weapon into that weapon's Text counter. A counter
 * whose weapon is not owned, or that is unassigned, keeps whatever it last showed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapons a character owns and their ammo. Each owned weapon's counter shows its ammo.
/// </summary>
public class AmmoController : MonoBehaviour
{
    public bool IsInventoryFull;

    /// <summary>
    /// AmmoCount is the count shown on assultCount; the other five counts pair with their
    /// like-named counters in Update.
    /// </summary>
    public int AmmoCount;
    public int pistleAmmo;
    public int flameThrowerAmmoCount;
    public int CrossBowAmmo;
    public int GernadeAmmo;
    public int RocketAmmo;

    public Text assultCount;
    public Text pistleCount;
    public Text flameThrowerCount;
    public Text crossBowCount;
    public Text gernadeCount;
    public Text rocketCount;

    public bool playerHasAssult;
    public bool playerHasPistle;
    public bool playerHasFlameThrower;
    public bool playerHasCrossBow;
    public bool playerHasGernade;
    public bool playerHasRocket;

    void Update()
    {
        ShowAmmo(assultCount, playerHasAssult, AmmoCount);
        ShowAmmo(pistleCount, playerHasPistle, pistleAmmo);
        ShowAmmo(flameThrowerCount, playerHasFlameThrower, flameThrowerAmmoCount);
        ShowAmmo(crossBowCount, playerHasCrossBow, CrossBowAmmo);
        ShowAmmo(gernadeCount, playerHasGernade, GernadeAmmo);
        ShowAmmo(rocketCount, playerHasRocket, RocketAmmo);
    }

    private void ShowAmmo(Text counter, bool owned, int ammo)
    {
        // The Unity object test makes a missing counter skip. An unowned weapon's counter is not
        // cleared.
        if (counter && owned)
        {
            counter.text = ammo.ToString();
        }
    }
}
