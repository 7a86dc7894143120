/*
 * Plays the enemy's firing sound muted from the start, unmutes it when firing begins, and disables
 * and mutes it once the Stats health drops below one.
 */
using UnityEngine;
using JalriTec;


 public class EnemyWithGun : MonoBehaviour
{
   
	public FireController fireController;
	Stats enemyStats;
	

	void Start () 
	{
		enemyStats = GetComponent<Stats>();
		fireController.firingSound.mute = true;
		fireController.firingSound.Play ();
	}

	public void StartFiring()
	{
		fireController.EnemyFiring();
		fireController.firingSound.mute = false;

	}

	void Update () 
	{
		if(enemyStats.health<1)
		{
			fireController.firingSound.enabled=false;

			fireController.firingSound.mute=true;
		}
		
	}
}
