/*
 * Chooses random spawn points and random weapons for them, stores each choice as a
 * WeaponAndPlacePair, and instantiates the weapons. Start hides the point markers and creates the
 * empty list, so randomize must be called after Start. getWeaponPairs and setWeaponPairs let one
 * layout be handed to another instance before spawnWeapons runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSpawnController : MonoBehaviour {

    public GameObject[] points;
    public GameObject[] weapons;
    private List<WeaponAndPlacePair> weaponPairs;

    public int percentPointsToCover = 50;

    void Start() {
        weaponPairs = new List<WeaponAndPlacePair>();
        turnOffMeshes();
    }

    private void turnOffMeshes() {
        for(int i=0;i<points.Length;i++) {
            points[i].SetActive(false);
        }
    }

    public void randomize() {

        // The result is truncated. For example, 50 percent of 7 points gives 3.5, which becomes 3.
        // Points are drawn by retrying until that many distinct indices are collected.
        int numToCover = (int)((percentPointsToCover / 100f) * points.Length);


        List<int> usedNumbers = new List<int>();
        int numberOut = 0;
        int pointSelected = 0;
        while(numberOut < numToCover) {
            pointSelected = Random.Range(0, points.Length);
            if(!usedNumbers.Contains(pointSelected)) {
                numberOut++;
                usedNumbers.Add(pointSelected);
            }
        }

        int weaponSelected = 0;
        for(int j=0;j<usedNumbers.Count;j++) {
            // Weapons are drawn independently for each point, so the same weapon can appear more
            // than once.
            weaponSelected = Random.Range(0, weapons.Length);
            weaponPairs.Add( new WeaponAndPlacePair(weaponSelected, usedNumbers[j]));
        }

    }

    public List<WeaponAndPlacePair> getWeaponPairs() {
        return weaponPairs;
    }

    public void setWeaponPairs(List<WeaponAndPlacePair> pairs) {
        weaponPairs = pairs;
    }

    public void spawnWeapons() {
        for(int i=0;i<weaponPairs.Count;i++) {
            spawnWeapon( weaponPairs[i].weaponNumber, weaponPairs[i].positionNumber );
        }
    }

    private void spawnWeapon(int weaponNum, int positionNum) {

        Vector3 spawnPosition = points[positionNum].transform.position;
        Quaternion tempRot = points[positionNum].transform.rotation;

        // The prefab's own rotation is used, and only the point's position is taken.
        GameObject gun = Instantiate(weapons[weaponNum], spawnPosition , weapons[weaponNum].transform.rotation );
    }
       
}
