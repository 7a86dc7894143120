/*
 * Handles a flame volume's trigger contacts. When a collider tagged Enemy or Player enters and its
 * parent AiController is hostile, the hit is reported to that AI. When such a collider leaves, any
 * parent PlayerControl is told to stop its flame effect.
 */
using UnityEngine;

public class FlameEffect : MonoBehaviour
{
    public GameObject attackerObj;

    public float delayTime = 1.0f;
    public float damage = 5.0f;

	public void OnTriggerEnter(Collider other) {
        if (other.CompareTag ("Enemy") || other.CompareTag("Player")) {

			// The AiController is read from the collider's parent chain. Only hostile AI reach the
			// else branch, which sends a fixed value of 30 instead of the damage field.
			if(!other.gameObject.GetComponentInParent<AiController>().isEnemy)
			{
				PlayerAnimatorController animator = other.gameObject.GetComponentInParent<PlayerAnimatorController>();
				if(animator)
				{
					if(attackerObj != null)
					{

					}
				}
			}else{
					// Set the player hit by the bullet.
					other.gameObject.GetComponentInParent<AiController>().EnemyHitWithBullet(attackerObj,30);
			}
		}
	}

	public void OnTriggerExit(Collider other) {
        if (other.CompareTag("Enemy") || other.CompareTag("Player"))
        {
						// This runs for every tagged collider that leaves, whether or not it was
						// hit on entry.
						JalriTec.PlayerControl playerControl = other.gameObject.GetComponentInParent<JalriTec.PlayerControl>();
						if(playerControl)
						{
							playerControl.stopFlameEffect();
						}
					}
	}

}
