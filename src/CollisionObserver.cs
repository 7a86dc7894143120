/*
 * Tracks who is inside this trigger: the player's state goes to HealthDecremental.isInRadius along
 * with an enter or exit sound, and enemy bots get isBotInRadius on their AiController.
 */
using UnityEngine;

public class CollisionObserver : MonoBehaviour {

    public HealthDecremental healthDec;

    public void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            healthDec.isInRadius = true;
            healthDec.PlayEnterSound();
        }
        if (other.CompareTag("NPC")) {
            // Every NPC-tagged collider must carry an AiController, because the component is used
            // here without a null check.
            if (other.gameObject.GetComponent<AiController>().isEnemy) {
                other.gameObject.GetComponent<AiController>().isBotInRadius = true;
            }
        }
    }

    public void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            healthDec.isInRadius = false;
            healthDec.PlayExitSound();
        }
        if (other.CompareTag("NPC")) {
            if (other.gameObject.GetComponent<AiController>().isEnemy) {
                other.gameObject.GetComponent<AiController>().isBotInRadius = false;
            }
        }
    }
}
