/*
 * Holds the player's weapon set and decides which model is visible. Selecting by name through
 * weaponCategoryChanged (also reached by the weaponChanged RPC), or by index through
 * SetWeaponBasedOnIndex, points gun and fireController at one entry of guns. firingStatus swaps
 * between the held gun while firing and a back-mounted model at rest; EnableBackWeapon picks that
 * model from the last weapon name it was given. The increaseHealth RPC adds health and updates the
 * health bars.
 */
using System.Collections.Generic;
using JalriTec;
using UnityEngine;

public class InventoryGunController : MonoBehaviour
{
    public HealthUI healthUI;
    public FireController fireController;
    public GameObject gun;
    /// <summary>
    /// Each entry supplies the name, object and FireController that selection copies into gun and
    /// fireController.
    /// </summary>
    public WeaponInfo[] guns;
    public GameObject akModel;
    public GameObject FlameModel;
    public GameObject CrossBowModel;
    public GameObject RocketModel;
    public GameObject GernadeModel;
    public GameObject PistolModel;
    public List<GameObject> noOfGuns;
    /// <summary>
    /// Stays -1 until a weapon is selected.
    /// </summary>
    public int currentIndex = -1;
    private PhotonView p_view;
    private MainMenuManger menu;
    private float useFlameThrower;
    private WeaponInfo.weaponName WpnName;
    public AmmoController ammoController;
    public List<FireController> weaponsFireController;
    

    private float flameThrowerRate = 1f;
    void Start()
    {
        menu = FindObjectOfType<MainMenuManger>();
        p_view = GetComponent<PhotonView>();
        if (guns.Length > 0)
        {
            // Starts on the first configured weapon, which also sets its animation and joystick
            // state.
            weaponCategoryChanged(guns[0].name);
        }
        // Replaces any list set in the Inspector with an empty one.
        noOfGuns = new List<GameObject>();
    }

    public void firingStatus(bool isFiring)
    {
        if (isFiring)
        {
            // Every back model is hidden first, so the weapon never shows both in hand and on the
            // back.
            akModel.SetActive(false);
            CrossBowModel.SetActive(false);
            FlameModel.SetActive(false);
            GernadeModel.SetActive(false);
            PistolModel.SetActive(false);
            RocketModel.SetActive(false);
            gun.SetActive(true);
            fireController.gameObject.SetActive(true);
            fireController.setCylinder(true);
            fireController.fireBullets();
        }
        else
        {
            fireController.setCylinder(false);
            // During a reload the held gun stays visible and no back model is restored. Otherwise
            // the gun is hidden and the weapon last passed to EnableBackWeapon goes back on view.
            if (GameConstants.isReload)
            {
                gun.SetActive(true);
            }
            else
            {
                gun.SetActive(false);
                fireController.gameObject.SetActive(false);
            }
            if (!GameConstants.isReload)
            {
                EnableBackWeapon(WpnName);
            }
        }
    }

    public void DoFiringAfterDelay()
    {

    }

    public void EnableBackWeapon(WeaponInfo.weaponName name)
    {
        // The name is stored even when no model changes, so firingStatus(false) later restores
        // this weapon. A model shows only when the current fireController is of that kind and
        // ammoController says the player owns it. Otherwise every model keeps its state, and names
        // such as Temp change nothing.
        WpnName = name;
        if (WpnName == WeaponInfo.weaponName.AK47)
        {
            if (fireController.isAssult && ammoController.playerHasAssult)
            {
                akModel.SetActive(true);
                CrossBowModel.SetActive(false);
                FlameModel.SetActive(false);
                GernadeModel.SetActive(false);
                PistolModel.SetActive(false);
                RocketModel.SetActive(false);
            }
        }
        else if (WpnName == WeaponInfo.weaponName.CrossBow)
        {
            if(fireController.isCrossBow && ammoController.playerHasCrossBow)
            {
                CrossBowModel.SetActive(true);
                akModel.SetActive(false);
                FlameModel.SetActive(false);
                GernadeModel.SetActive(false);
                PistolModel.SetActive(false);
                RocketModel.SetActive(false);
            }
        }
        else if (WpnName == WeaponInfo.weaponName.FireExtinguisher)
        {
            // FireExtinguisher maps to the flame model and the flamethrower checks.
            if(fireController.isFire && ammoController.playerHasFlameThrower)
            {
                FlameModel.SetActive(true);
                akModel.SetActive(false);
                CrossBowModel.SetActive(false);
                GernadeModel.SetActive(false);
                PistolModel.SetActive(false);
                RocketModel.SetActive(false);
            }
        }
        else if (WpnName == WeaponInfo.weaponName.Gernade)
        {
            if(fireController.isGernade && ammoController.playerHasGernade)
            {
                GernadeModel.SetActive(true);
                akModel.SetActive(false);
                CrossBowModel.SetActive(false);
                FlameModel.SetActive(false);
                PistolModel.SetActive(false);
                RocketModel.SetActive(false);
            }
        }
        else if (WpnName == WeaponInfo.weaponName.Pistol)
        {
            if(fireController.isPistle && ammoController.playerHasPistle)
            {
                PistolModel.SetActive(true);
                akModel.SetActive(false);
                CrossBowModel.SetActive(false);
                FlameModel.SetActive(false);
                GernadeModel.SetActive(false);
                RocketModel.SetActive(false);
            }
        }
        else if (WpnName == WeaponInfo.weaponName.RocketLauncher)
        {
            if(fireController.isRocket && ammoController.playerHasRocket)
            {
                RocketModel.SetActive(true);
                akModel.SetActive(false);
                CrossBowModel.SetActive(false);
                FlameModel.SetActive(false);
                GernadeModel.SetActive(false);
                PistolModel.SetActive(false);
            }
        }
    }

    [PunRPC]
    public void weaponChanged(string data)
    {
        // data is the weapon name as JSON; every client that receives the call selects the same
        // weapon on this player's copy.
        WeaponInfo.weaponName weaponName = JsonController.GetValueFromJSON<WeaponInfo.weaponName>(data);
        weaponCategoryChanged(weaponName);
    }

    [PunRPC]
    public void increaseHealth(string data)
    {
        float healthAmount = JsonController.GetValueFromJSON<float>(data);
        var stats = GetComponent<Stats>();
        GameUtils.IncreaseHealth(stats, healthAmount);
        if (healthUI)
        {
            // Health is scaled to 0..1 of initialHealth; for example, 50 of 100 gives 0.5. That
            // value is set on healthUI and tweened onto the scene's HudContol bar over one second;
            // only the x of scaleVal is used.
            float normalisedValue = ((float)stats.health / GetComponent<PlayerAnimatorController>().initialHealth);
            healthUI.scaleX = normalisedValue;
            Vector3 scaleVal = FindObjectOfType<HudContol>().playerHealth.localScale;
            scaleVal.x = normalisedValue;
            LeanTween.scaleX(FindObjectOfType<HudContol>().playerHealth.gameObject, scaleVal.x, 1f);
        }
    }

    public void weaponCategoryChanged(WeaponInfo.weaponName name)
    {
        // The first entry with a matching name wins; with no match, gun, fireController and
        // currentIndex stay unchanged.
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i].name == name)
            {
                gun = guns[i].gameObject;
                fireController = guns[i].fireController;
                currentIndex = i;
                if (name == WeaponInfo.weaponName.AK47)
                {
                    HashIDs.toShooting();

                    setJoyStick(true);
                }
                else if (name == WeaponInfo.weaponName.FireExtinguisher)
                {
                    HashIDs.toFlameThrower();

                    setJoyStick(true);
                }
                else if (name == WeaponInfo.weaponName.Pistol)
                {
                    HashIDs.toPistol();

                    setJoyStick(true);
                }
                else if (name == WeaponInfo.weaponName.Temp)
                {
                    // Temp sets no animation and hides the joystick.
                    setJoyStick(false);
                }
                else if (name == WeaponInfo.weaponName.CrossBow)
                {
                    HashIDs.toCrossBow();
                    setJoyStick(true);
                }
                else if(name == WeaponInfo.weaponName.Gernade)
                {
                    HashIDs.toGernade();
                    setJoyStick(true);
                }
                else if(name == WeaponInfo.weaponName.RocketLauncher)
                {
                    HashIDs.toRocketLauncher();
                    setJoyStick(true);
                }
                break;
            }
        }
    }

    private void setJoyStick(bool status)
    {
        // Only the locally owned player changes the joystick, so remote copies handling RPCs leave
        // the local UI alone.
        if (p_view.isMine)
        {
            menu.joyStick.SetActive(status);
        }
    }

    public void SetWeaponBasedOnIndex(int index)
    {
        // Unlike weaponCategoryChanged, this changes no animation or joystick; index must lie
        // inside guns.
        if (index == currentIndex)
            return;

        currentIndex = index;
        gun = guns[currentIndex].gameObject;
        fireController = guns[currentIndex].fireController;
    }
}
