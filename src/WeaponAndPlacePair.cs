/*
 * Pairs an index into WeaponSpawnController.weapons with an index into its points.
 */
using UnityEngine;

public class WeaponAndPlacePair {

    public int weaponNumber;
    public int positionNumber;

    public WeaponAndPlacePair(int weapon, int position) {
        weaponNumber = weapon;
        positionNumber = position;
    }
}
