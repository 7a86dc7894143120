/*
 * Backs one inventory slot button. It holds the weapon or health kit given through
 * onWeaponSelected and setHealth, and acts on taps in onSelect. On press and release of its drop
 * control it hands its contents to the scene's TouchController, which drops the weapon on an
 * upward drag and calls ResetButton. A slot with no sprite counts as empty, and the name Temp
 * means no weapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButtonData : MonoBehaviour {
    public Text healthText;
    public Sprite defaultImage;
    public Image image;
    public GameObject highlightSprite;
    public InventoryUIController inventoryController;
    public InventoryGunController gunInventory;
    private WeaponInfo.weaponCategory category;
    /// <summary>
    /// This field hides the inherited Object.name inside the class, so getName returns the slot's
    /// weapon, not the GameObject's name.
    /// </summary>
    private WeaponInfo.weaponName name;
    private Sprite weaponSprite;
    private float healthVal;
    public Text ammoText;
    public AudioSource selectSound;
    public AudioSource healthSelect;
    private WeaponInfo weaponInfo;
    public Sprite defaultSprite;
	private TouchController touchController;

    void Start () {
        name = WeaponInfo.weaponName.Temp;
        if (!GameConstants.isTutorialMode) {
            GameObject go = GameObject.FindGameObjectWithTag("Player");
            if (go) {
                gunInventory = go.GetComponent<InventoryGunController>();
            }
        }
		touchController = FindObjectOfType<TouchController>();
    }

    public void onWeaponSelected(
        WeaponInfo.weaponCategory weaponCategory,
        WeaponInfo.weaponName weaponName,
        Sprite sprite,
        WeaponInfo wpnInfo) {
        category = weaponCategory;
        name = weaponName;
        weaponSprite = sprite;
        image.sprite = weaponSprite;
        weaponInfo = wpnInfo;
    }

    public void setHealth(float val) {
        healthVal = val;
    }

    /// <summary>
    /// Unlike ResetButton, this keeps weaponInfo, the ammo text and the highlight, and shows
    /// defaultImage rather than defaultSprite.
    /// </summary>
    private void healthIsUsed() {
        category = WeaponInfo.weaponCategory.Gun;
        name = WeaponInfo.weaponName.Temp;
        weaponSprite = null;
        image.sprite = defaultImage;
    }

    public bool isAvailable() {
        return weaponSprite == null;
    }

    public WeaponInfo.weaponName getName() {
        return name;
    }

    public void unHighlight() {
        highlightSprite.SetActive(false);
    }

    private void highlight() {
        highlightSprite.SetActive(true);
    }

    public void OnDropWeaponDownEvent()
    {
		// The TouchController is searched for again if Start did not find one.
		if (touchController == null) {
			touchController = FindObjectOfType<TouchController> ();
		}
		touchController.PlayerTouchStart ();
        touchController.isPlayerWantToDropWeapon = true;
        touchController.weaponName = name;
        touchController.weaponInfo = weaponInfo;
        // Passing this slot lets TouchController empty it once the drop happens.
        touchController.inventoryButtonData = this;
    }

    public void OnDropWeaponUpEvent()
	{
		if (touchController == null) {
			touchController = FindObjectOfType<TouchController> ();
		}
		touchController.PlayerTouchEnd ();
        touchController.isPlayerWantToDropWeapon = false;
    }

    public void ResetButton()
    {
        category = WeaponInfo.weaponCategory.Gun;
        name = WeaponInfo.weaponName.Temp;
        weaponSprite = null;
        image.sprite = defaultSprite;
        weaponInfo = null;
        ammoText.text = " ";
        highlightSprite.SetActive(false);
    }

    public void onSelect() {
        if (weaponSprite == null)
            return;

        if (GameConstants.isReload)
            return;

        if (category == WeaponInfo.weaponCategory.Gun) {
            selectSound.Play();
            inventoryController.onWeaponSelected(category, name);

            // The player's InventoryGunController is found here when Start skipped the lookup in
            // tutorial mode or found no player.
            if (gunInventory == null)
            {
                gunInventory = GameObject.FindGameObjectWithTag("Player").GetComponent<InventoryGunController>();
            }
            gunInventory.EnableBackWeapon(name);
            highlight();
        } else if (category == WeaponInfo.weaponCategory.Health) {
            healthSelect.Play();
            // A health kit is used only below 100 health. Online, the stored healthVal goes to the
            // inventory controller; offline, health is set straight to 100. In both cases the slot
            // is then emptied.
            if (inventoryController.getPlayerHealth() != 100) {
                if (!GameConstants.isOffLineMode) {
                    inventoryController.onHealthSelected(healthVal);
                } else {
                    inventoryController.SetPlayerHealthInOffline(100);
                }
                healthIsUsed();
                hideText();
            }
            else
            {
                healthText.text = "Health Already 100%";
                // Cancelling first restarts the five-second window on every repeated tap, so the
                // message clears five seconds after the last tap.
                CancelInvoke("hideText");
                Invoke("hideText", 5f);
            }
        }
    }

    void hideText() {
        healthText.text = string.Empty;
    }

    public void ResetAllGame()
    { 
    }
}

public class healthKitData {
    private WeaponInfo.weaponName name;
    private float health;
}
