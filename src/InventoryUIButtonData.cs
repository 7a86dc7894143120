/*
 * Marks a UI button with the weapon category it stands for.
 */
using UnityEngine;

public class InventoryUIButtonData : MonoBehaviour {
    public WeaponInfo.weaponCategory category;
}
