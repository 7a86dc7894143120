/*
 * Acts as a pickup item in the world. When the player touches it, the inventory's weaponPickup
 * runs first, and then the IsInventoryFull flag set by that call decides the outcome. For a new
 * weapon, ammo is added, sounds and effects play, and a gun pickup is hidden. When the inventory
 * is full or the weapon is already owned, ammo is added only if a weapon of the same name is held.
 * A friendly AI tagged Enemy gets ammo directly without the inventory UI. StringToWeaponName maps
 * text back to the enum.
 */
using UnityEngine;
using JalriTec;
using GameAnalyticsSDK;

public class WeaponInfo : MonoBehaviour {

	public enum weaponCategory { Gun, Knife, Health }
	public enum weaponName { Temp, AK47, Pistol, RampuriChaku, FireExtinguisher, HealthKit, RocketLauncher, Gernade, CrossBow ,None}
	public FireController fireController;
	public weaponCategory category;
	public weaponName name;
	public Sprite weaponSprite;
    /// <summary>
    /// healthValue is what the inventory sends by RPC for an online health kit, and ammoCount is
    /// added to the matching pool on each pickup.
    /// </summary>
    public float healthValue = 20f;
	public int ammoCount = 50;
	/// <summary>
	/// This is the lookup list for StringToWeaponName. It leaves out None, which is the fallback
	/// result.
	/// </summary>
	private static weaponName[] weaponNames = { weaponName.Temp, weaponName.AK47, weaponName.Pistol, weaponName.RampuriChaku, weaponName.FireExtinguisher, weaponName.HealthKit, weaponName.RocketLauncher, weaponName.Gernade, weaponName.CrossBow};
	
	void OnTriggerEnter(Collider col)
	{

		if(col.CompareTag("Player"))
		{
			MainMenuManger mainMenuManager = (MainMenuManger)FindObjectOfType (typeof(MainMenuManger));

			AmmoController ammoController = col.GetComponent<AmmoController>();

			// fireController.player is set before the pickup is handled, even if the pickup is
			// later refused.
			fireController.player = col.gameObject;
			if (mainMenuManager) {
				// This call must come before the IsInventoryFull checks, because it is what sets
				// that flag.
				mainMenuManager.inventoryController.weaponPickup(this);
			
				if (!ammoController.IsInventoryFull) {

					if (GameConstants.isTutorialMode && GameConstants.selectedLevel == 3) {
                        SingeltonBase<GAManager>.Instance.LogDesignEvent("Missions:Level" + GameConstants.selectedLevel + ":GunPickup");
					}
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.PICKUPS);

					// Only guns are hidden here. Health kits are destroyed by the inventory when
					// used and stay in place when health is already full.
					if (category == WeaponInfo.weaponCategory.Gun) {
						gameObject.SetActive (false);
					}
				}

				// This runs when no slot is free or the same name is already held. If a held gun
				// matches this pickup's name, its ammo grows, a sound plays, and the pickup is
				// hidden; for example, an AK47 pickup with ammoCount 50 adds 50 to AmmoCount. With
				// no match, the pickup stays active.
				if (ammoController.IsInventoryFull) {

					InventoryGunController gunController =  FindObjectOfType<InventoryGunController>();
					System.Collections.Generic.List<GameObject> gunList =  gunController.noOfGuns;

					int count = gunList.Count;


					
					foreach (GameObject gunGameObject in gunList) {
					
						if(gunGameObject.GetComponent<WeaponInfo>().name == name){

								if (gunGameObject.GetComponent<WeaponInfo>().name == weaponName.AK47) {
									col.GetComponent<AmmoController>().AmmoCount += ammoCount;
									col.gameObject.GetComponent<PlayerController>().gunPickUp.Play();
									gameObject.SetActive(false);
									return;

								} else if (gunGameObject.GetComponent<WeaponInfo>().name == weaponName.CrossBow) {
									col.GetComponent<AmmoController>().CrossBowAmmo += ammoCount;
									col.gameObject.GetComponent<PlayerController>().crossPickUp.Play();
									gameObject.SetActive(false);
									return;

								} else if (gunGameObject.GetComponent<WeaponInfo>().name == weaponName.Pistol) {
									col.GetComponent<AmmoController>().pistleAmmo += ammoCount;
									col.gameObject.GetComponent<PlayerController>().pistolPickUp.Play();
									gameObject.SetActive(false);
									return;

								} else if (gunGameObject.GetComponent<WeaponInfo>().name == weaponName.RocketLauncher) {
									col.GetComponent<AmmoController>().RocketAmmo += ammoCount;
									col.gameObject.GetComponent<PlayerController>().rocketPickUp.Play();
									gameObject.SetActive(false);
									return;
							
								} else if (gunGameObject.GetComponent<WeaponInfo>().name == weaponName.Gernade) {
									col.GetComponent<AmmoController>().GernadeAmmo += ammoCount;
									col.gameObject.GetComponent<PlayerController>().gernadePickUp.Play();
									gameObject.SetActive(false);
									return;
							
								} else if (gunGameObject.GetComponent<WeaponInfo>().name == weaponName.FireExtinguisher) {
									col.GetComponent<AmmoController>().flameThrowerAmmoCount += ammoCount;
									col.gameObject.GetComponent<PlayerController>().flamePickUp.Play();
									gameObject.SetActive(false);
									return;

								}

							}
						}
				}
				else{

						// Ammo is added on top of the current pool. Only the AK47 advances
						// GameConstants.tutorialIncremental.
						if(name == weaponName.AK47)
						{
							col.GetComponent<AmmoController>().AmmoCount += ammoCount;
							GameConstants.tutorialIncremental++;
							col.gameObject.GetComponent<PlayerController>().gunPickUp.Play();
							col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
						}

						if(name == weaponName.Pistol)
						{
							col.GetComponent<AmmoController>().pistleAmmo += ammoCount;
							col.gameObject.GetComponent<PlayerController>().pistolPickUp.Play();
							col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
						}
						
						if(name == weaponName.RocketLauncher)
						{
							col.GetComponent<AmmoController>().RocketAmmo += ammoCount;
							col.gameObject.GetComponent<PlayerController>().rocketPickUp.Play();
							col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
						}
						
						if(name == weaponName.Gernade)
						{
							col.GetComponent<AmmoController>().GernadeAmmo += ammoCount;
							col.gameObject.GetComponent<PlayerController>().gernadePickUp.Play();
							col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
						}

						if(name == weaponName.CrossBow)
						{
							col.GetComponent<AmmoController>().CrossBowAmmo += ammoCount;
							col.gameObject.GetComponent<PlayerController>().crossPickUp.Play();
							col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
						}
						
						if(name == weaponName.FireExtinguisher)
						{
							col.GetComponent<AmmoController>().flameThrowerAmmoCount += ammoCount;
							col.gameObject.GetComponent<PlayerController>().flamePickUp.Play();
							col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
						}

						// The Resources prefab "pickUp" is spawned one unit above the player, and
						// only for guns.
						if (category == WeaponInfo.weaponCategory.Gun) {
							Vector3 pos = col.gameObject.transform.position;
							pos.y++;
							Object.Instantiate (Resources.Load ("pickUp"), pos, Quaternion.identity);
						}
				}
			}
		}else if (col.CompareTag("Enemy") && !col.gameObject.GetComponentInParent<AiController>().isEnemy) {
			
			// The AmmoController is taken from the parent chain for AI. This branch never touches
			// the inventory UI or the gun list.
			AmmoController ammoController = col.GetComponentInParent<AmmoController>();
			if(!ammoController.IsInventoryFull)
			{
				fireController.player = col.gameObject;

				if (!col.gameObject.GetComponentInParent<AiController>().isEnemy) {

					if(name == weaponName.AK47)
					{
					
						col.GetComponentInParent<AmmoController>().AmmoCount += ammoCount;

					
					}

					if(name == weaponName.Pistol)
					{
				
						col.GetComponentInParent<AmmoController>().pistleAmmo += ammoCount;

					}
					
					if(name == weaponName.RocketLauncher)
					{
	
						col.GetComponentInParent<AmmoController>().RocketAmmo += ammoCount;

					}
					
					if(name == weaponName.Gernade)
					{
			
						col.GetComponentInParent<AmmoController>().GernadeAmmo += ammoCount;

					}

					if(name == weaponName.CrossBow)
					{

						col.GetComponentInParent<AmmoController>().CrossBowAmmo += ammoCount;

					}

					if(name == weaponName.FireExtinguisher)
					{
						col.GetComponentInParent<AmmoController>().flameThrowerAmmoCount += ammoCount;
					}
					
					// HealthKit and FireExtinguisher share one sound, and every other name plays
					// gunPickUp.
					if(name == weaponName.HealthKit || name == weaponName.FireExtinguisher)
					{
						col.gameObject.GetComponentInParent<PlayerController>().healthAndFireExtinguisherPickUp.Play();
					}else{
						col.gameObject.GetComponentInParent<PlayerController>().gunPickUp.Play();
					}
					
					
					Vector3 pos = col.gameObject.transform.position;
					pos.y++;
					Object.Instantiate (Resources.Load ("pickUp"), pos, Quaternion.identity);
				}
			}
			
			// The pickup is hidden even when the AI's inventory is full, unlike in the player
			// branch.
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The match is against the exact, case-sensitive enum text. For example, "AK47" gives AK47,
	/// while "ak47" or any unknown text gives None.
	/// </summary>
	public static weaponName StringToWeaponName(string weaponNameString)
	{
		foreach(weaponName wName in weaponNames)
		{
			if(wName.ToString().Equals(weaponNameString))
			{
				return wName;
			}
		}

		return weaponName.None;
	}
}
