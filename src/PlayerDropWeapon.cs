/*
 * Spawns a pickup for a dropped weapon at the drop point, hides the matching held model and
 * carries over the player's ammo for it. DropWeaponRPC decodes a weapon name from a JSON string
 * and hands it to DropWeapon, which chooses a Resources prefab, copies the matching AmmoController
 * count into the clone's WeaponInfo, disables the inventory model and plays a drop sound.
 * ResetDate clears the inventory-full flag and forwards the weapon info to the menu's inventory
 * controller. The AmmoController is fetched in Start and again on demand if still null.
 */
using UnityEngine;
using JalriTec;

public class PlayerDropWeapon : MonoBehaviour {

	public GameObject dropPoint;

	private WeaponInfo.weaponName weaponName;

	private AmmoController ammoController;

	public InventoryGunController inventoryGunController;

	public AudioManagerGAME m_audio;

	// Use this for initialization
	void Start () {
		// Needs an object tagged Player that carries an AmmoController.
		ammoController = GameObject.FindGameObjectWithTag ("Player").GetComponent<AmmoController> ();
	}

	// Update is called once per frame
	void Update () {
	
	} 

	public void RefreshData(){
	
	}

	public void ResetDate(WeaponInfo weaponInfo){
		
		if(ammoController == null){
			
			ammoController = GameObject.FindGameObjectWithTag ("Player").GetComponent<AmmoController> ();		
			
		}
		
		// Dropping frees a slot, so the flag is cleared even when no menu manager is found.
		ammoController.IsInventoryFull = false;
		
		MainMenuManger menu_controller = FindObjectOfType<MainMenuManger>();
		
		// With no MainMenuManger in the scene, only the flag changes.
		if (menu_controller != null){
			
			menu_controller.inventoryController.DropWeapon (weaponInfo);
			
		}
		
	}
	
	/// <summary>
	/// Photon calls this by name on remote clients, so the weapon name travels as a JSON string.
	/// </summary>
	[PunRPC]
	public void DropWeaponRPC(string data){
		DropWeapon(JsonController.GetValueFromJSON<WeaponInfo.weaponName>(data));
	}

	public void DropWeapon(WeaponInfo.weaponName WpnName){
		
		if(ammoController == null){
			
			ammoController = GameObject.FindGameObjectWithTag ("Player").GetComponent<AmmoController> ();		
			
		}
		
		// A weapon name not matched by any branch spawns nothing and changes no state.
		if (WpnName == WeaponInfo.weaponName.AK47) {
			
			GameObject AKClone = Instantiate (Resources.Load ("AK_gun"), dropPoint.transform.position, Quaternion.identity) as GameObject;
			// Ammo carries over: dropping an AK47 with AmmoCount 30 gives the new AK_gun clone an
			// ammoCount of 30.
			AKClone.GetComponent<WeaponInfo> ().ammoCount = ammoController.AmmoCount;
			
			inventoryGunController.akModel.SetActive(false);
			
			m_audio.PlayAssaultDrop();
			
		} else if (WpnName == WeaponInfo.weaponName.CrossBow) {
			
			GameObject CrossBowClone = Instantiate (Resources.Load ("CrossBow"), dropPoint.transform.position, Quaternion.identity) as GameObject;
			CrossBowClone.GetComponent<WeaponInfo> ().ammoCount = ammoController.CrossBowAmmo;
			
			inventoryGunController.CrossBowModel.SetActive(false);
			
			m_audio.PlayCrossBowDrop();
			
		} else if (WpnName == WeaponInfo.weaponName.FireExtinguisher) {
			
			// FireExtinguisher maps to the Flame_thrower prefab and the flame thrower ammo count.
			GameObject flameThrowerClone = Instantiate (Resources.Load ("Flame_thrower"), dropPoint.transform.position, Quaternion.identity) as GameObject;
			flameThrowerClone.GetComponent<WeaponInfo> ().ammoCount = ammoController.flameThrowerAmmoCount;
			
			inventoryGunController.FlameModel.SetActive(false);
			
			m_audio.PlayFlameDrop();
			
		} else if (WpnName == WeaponInfo.weaponName.Gernade) {
			
			GameObject GernadeClone = Instantiate (Resources.Load ("GernadeLauncher"), dropPoint.transform.position, Quaternion.identity) as GameObject;
			GernadeClone.GetComponent<WeaponInfo> ().ammoCount = ammoController.GernadeAmmo;
			
			inventoryGunController.GernadeModel.SetActive(false);
			
			m_audio.PlayGernadeDrop();
			
		} else if (WpnName == WeaponInfo.weaponName.Pistol) {
			
			GameObject pistolClone = Instantiate (Resources.Load ("Pistol_stickman"), dropPoint.transform.position, Quaternion.identity) as GameObject;
			pistolClone.GetComponent<WeaponInfo> ().ammoCount = ammoController.pistleAmmo;
			
			inventoryGunController.PistolModel.SetActive(false);
			
			m_audio.PlayPistolDrop();
			
		} else if (WpnName == WeaponInfo.weaponName.RocketLauncher) {
			
			GameObject rocketLanucherClone = Instantiate (Resources.Load ("RocketLauncher"), dropPoint.transform.position, Quaternion.identity) as GameObject;
			rocketLanucherClone.GetComponent<WeaponInfo> ().ammoCount = ammoController.RocketAmmo;
			
			inventoryGunController.RocketModel.SetActive(false);
			
			m_audio.PlayRocketDrop();
			
		}
		
	}
	
}
