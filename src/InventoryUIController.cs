/*
 * Manages the player's inventory slots and weapon buttons as pickups arrive or are dropped.
 * weaponPickup, called from a pickup trigger, asks availableButton for a slot. With no slot it
 * sets AmmoController.IsInventoryFull and returns, and the caller reads that flag right after the
 * call. Otherwise it registers the weapon in InventoryGunController.noOfGuns, marks it owned on
 * AmmoController, and either selects a gun slot or applies a health kit. DropWeapon undoes the
 * registration and ownership. Health is sent over Photon RPC when online, or applied straight to
 * Stats and the HUD bar when offline.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using JalriTec;

public class InventoryUIController : MonoBehaviour {

	public InventoryButtonData[] inventoryButtons;
	public InventoryUIButtonData[] weaponButtons;

	public MainMenuManger menuManager;
	private AmmoController ammoController;
	public Image healthColour; 
	/// <summary>
	/// This counts gun pickups so that only the first one auto-selects its slot. It is never reset
	/// in this class.
	/// </summary>
	private int count;

    public Text healthText;
	// Use this for initialization
	void Start()
	{	}
	public void DropWeapon(WeaponInfo weaponData)
	{
		// The AmmoController is found again on each call through the object tagged Player, so that
		// object must exist and carry one.
		ammoController = GameObject.FindGameObjectWithTag("Player").GetComponent<AmmoController>();
		InventoryGunController gunControl = (InventoryGunController)FindObjectOfType (typeof(InventoryGunController));
		
		if (gunControl != null) {
			if(gunControl.noOfGuns.Contains(weaponData.gameObject)) {
				gunControl.noOfGuns.Remove(weaponData.gameObject);
			}
		}

		// Each branch empties the ammo pool and clears the owned flag for its weapon name. Names
		// such as HealthKit or RampuriChaku match no branch, so for them only the gun list
		// changes.
		if (weaponData.name == WeaponInfo.weaponName.Pistol) {
			ammoController.pistleAmmo = 0;
			ammoController.playerHasPistle = false;
		}

		
		if (weaponData.name == WeaponInfo.weaponName.AK47) {
			ammoController.AmmoCount = 0;
			ammoController.playerHasAssult = false;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.FireExtinguisher) {
			ammoController.flameThrowerAmmoCount = 0;
			ammoController.playerHasFlameThrower = false;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.CrossBow) {

			ammoController.CrossBowAmmo = 0;
			ammoController.playerHasCrossBow = false;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.Gernade) {
			ammoController.GernadeAmmo = 0;
			ammoController.playerHasGernade = false;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.RocketLauncher) {
			ammoController.RocketAmmo = 0;
			ammoController.playerHasRocket = false;
		}
	}

   public void weaponPickup(WeaponInfo weaponData) {

		// The same lookup happens here; weaponPickup and DropWeapon do not depend on an earlier
		// call.
		ammoController = GameObject.FindGameObjectWithTag("Player").GetComponent<AmmoController>();

		// find available button
		InventoryButtonData buttonData = availableButton(weaponData.name);
		
		// check for available button
		if(!buttonData) {
			
			// inventory is full
			ammoController.IsInventoryFull = true;
			
			// The gun list and owned flags stay untouched. A weapon name already in a slot also
			// ends here, because availableButton returns null for it, so a duplicate looks the
			// same as a full inventory to the caller.
			return;
		}
		// A slot was found, so a flag left by an earlier full or duplicate pickup is cleared.
		ammoController.IsInventoryFull = false;
		
		// Adding only when the weapon is absent keeps each pickup object in noOfGuns at most once,
		// which is what DropWeapon later removes.
		InventoryGunController gunControl = (InventoryGunController)FindObjectOfType (typeof(InventoryGunController));
		
		if (gunControl != null) {
			if(!gunControl.noOfGuns.Contains(weaponData.gameObject)) {
				gunControl.noOfGuns.Add(weaponData.gameObject);
			}
		}

		if (weaponData.name == WeaponInfo.weaponName.Pistol) {
			// The chosen slot's ammoText goes into this weapon's field on AmmoController, which
			// ties that slot to the weapon's ammo.
			ammoController.pistleCount = buttonData.ammoText; 
			ammoController.playerHasPistle = true;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.AK47) {
			ammoController.assultCount = buttonData.ammoText;
			ammoController.playerHasAssult = true;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.FireExtinguisher) {
			ammoController.flameThrowerCount = buttonData.ammoText;
			ammoController.playerHasFlameThrower = true;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.CrossBow) {
			ammoController.crossBowCount = buttonData.ammoText;
			ammoController.playerHasCrossBow = true;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.Gernade) {
			ammoController.gernadeCount = buttonData.ammoText;
			ammoController.playerHasGernade = true;
		}
		
		if (weaponData.name == WeaponInfo.weaponName.RocketLauncher) {
			ammoController.rocketCount = buttonData.ammoText;
			ammoController.playerHasRocket = true;
		}

		// select weapon of gun category
		if(weaponData.category == WeaponInfo.weaponCategory.Gun)
		{
			// Only gun-category pickups are placed into the slot with their sprite and WeaponInfo.
			buttonData.onWeaponSelected(weaponData.category, weaponData.name, weaponData.weaponSprite, weaponData);
		}
		if(weaponData.category == WeaponInfo.weaponCategory.Health)
		{
			if (weaponData.category == WeaponInfo.weaponCategory.Health) {
				
				// getPlayerHealth returns 100 when no Stats is found, so in that case the kit is
				// treated as unneeded and stays in the world.
				if(getPlayerHealth() != 100)
				{
					
					GameObject.FindGameObjectWithTag("Player").GetComponent<AudioManagerGAME>().PlayHealthFillSound();
					if(GameConstants.isTutorialMode && GameConstants.selectedLevel == 3)
					{
						SingeltonBase<GAManager>.Instance.LogDesignEvent("Missions:Level"+GameConstants.selectedLevel+":MedKitPickup");
					}
					
					// Online, the kit's healthValue is sent by RPC. Offline, 100 is added and then
					// capped, so the bar always fills. For example, health 40 becomes 140 and is
					// clamped to 100.
					if(!GameConstants.isOffLineMode){
						
						Color tempColor = healthColour.color;
						tempColor.g = 1f;
						tempColor.b = 1f;
						healthColour.color = tempColor;
						onHealthSelected(weaponData.healthValue);
					}else{
						SetPlayerHealthInOffline(100);
					}


					// The green and blue channels are set to 1 in both modes before the kit object
					// is destroyed. This only happens when health was below 100.
					Color tempColor1 = healthColour.color;
					tempColor1.g = 1f;
					tempColor1.b = 1f;
					healthColour.color = tempColor1;
					Destroy (weaponData.gameObject);
				}
				else{
                    healthText.text = "Health Is Max.";
					// Cancelling first restarts the timer, so repeated touches keep the message up
					// for five seconds after the last one.
					CancelInvoke("hideText");
					Invoke("hideText", 5);
                }
			}
		}
		else if(weaponData.category == WeaponInfo.weaponCategory.Gun) {

            // This is reached only for guns, since the Health branch is taken first.
            count++;
			if(count == 1)
			{
				// select
				buttonData.onSelect();
			}
		}
	}

    void hideText()
    {
        healthText.text = string.Empty;
    }

	// returns available button data, null if already owned or none free
	private InventoryButtonData availableButton(WeaponInfo.weaponName name) {

		for(int i=0; i<inventoryButtons.Length; i++) {
			// Owned names are rejected before any free slot is looked at. For example, a second
			// AK47 gets null even while empty slots remain.
			if(inventoryButtons[i].getName() == name) {
				return null;
			}
		}
                         
		for(int i=0; i<inventoryButtons.Length; i++) {
			if(inventoryButtons[i].isAvailable()) {
				return inventoryButtons[i];
			}
		}

		return null;
	}

	// Callback
	public void onWeaponSelected( WeaponInfo.weaponCategory category, WeaponInfo.weaponName name ) {

		
		// Every slot is unhighlighted and every weapon button hidden, and then only the buttons of
		// the chosen category are shown again.
		inActiveAll();
		enableSelectedButton(category);

		if(category == WeaponInfo.weaponCategory.Gun)
		{
			menuManager.gunController.weaponCategoryChanged(name);
            
            PhotonView pv = menuManager.gunController.GetComponent<PhotonView>();
            if (pv)
			{
                // serialize weapon name to json
                string serializeInfo = JsonController.GetJSONFromObject(name);

                // OthersBuffered makes the remote clients, including those joining later, replay
                // the change. The local side was already updated by weaponCategoryChanged.
                pv.RPC("weaponChanged", PhotonTargets.OthersBuffered, serializeInfo);     //buffered
			}
		}
	}

	/// <summary>
	/// This adds health, caps it at 100, and tweens the HUD bar's x scale to health/100 over one
	/// second. For example, 70 plus 100 gives 100 and a scale of 1.0. Nothing happens when no Stats
	/// is found or health is already 100.
	/// </summary>
	public void SetPlayerHealthInOffline(int health)
	{
		Stats stats = GetComponent<Stats>();
		Stats playerStats = menuManager.gunController.GetComponent<Stats>();
		if (playerStats && playerStats.health < 100) {
			playerStats.health += health;
			if(playerStats.health > 100)
			{
				playerStats.health = 100;
			}
			// Dividing by 100.0f forces float division, so 55 becomes 0.55 rather than 0.
			float fillPercentage = playerStats.health / 100.0f;
			Vector3 healthPercent = FindObjectOfType<HudContol> ().playerHealth.localScale;
			healthPercent.x = fillPercentage;
			LeanTween.scaleX(FindObjectOfType<HudContol>().playerHealth.gameObject, healthPercent.x, 1);
		}

	}

    public int getPlayerHealth()
    {
		int health = 100;
		// Health is read from the Stats on menuManager.gunController's object, and the default of
		// 100 applies if none is present.
		Stats playerStats = menuManager.gunController.GetComponent<Stats> ();
		if (playerStats) {
			health = playerStats.health;
		}

		return health;
    }

	// Callback
	// health kit pickup
	public void onHealthSelected(float health) {
        
        

		PhotonView pv = menuManager.gunController.GetComponent<PhotonView>();
		if (pv)
		{
			// serialize health value to json
            string serializeInfo = JsonController.GetJSONFromObject(health);

            // AllBuffered also runs increaseHealth on the local client, unlike the weapon change
            // above, which goes only to the other clients.
            pv.RPC("increaseHealth", PhotonTargets.AllBuffered, serializeInfo);     //buffered
		}
	}

	private void inActiveAll() {

		for(int i=0; i<inventoryButtons.Length; i++) {
			inventoryButtons[i].unHighlight();
		}

		for(int i=0; i<weaponButtons.Length; i++) {
			weaponButtons[i].gameObject.SetActive(false);
		}
	}

	private void enableSelectedButton(WeaponInfo.weaponCategory category) {

		for(int i=0; i<weaponButtons.Length; i++) {
			// A button becomes visible only when its category matches exactly; other categories
			// stay hidden from inActiveAll.
			if(weaponButtons[i].category == category) {
				weaponButtons[i].gameObject.SetActive(true);
			}
		}
	}
}
