/*
 * Applies storm damage on a fixed tick. Every stayTime seconds after the storm starts, a player
 * outside the circle loses healthDamage, the light turns to colors[0] and the storm sound plays. A
 * player inside gets colors[1] and a muted sound. colors needs at least two entries.
 */
using System.Collections;
using JalriTec;
using UnityEngine;

public class HealthDecremental : MonoBehaviour {
    public Color[] colors;
    public Light dirLight;
    public NPCManager npcMngr;
    public float stayTime = 1.0f;
    public float healthDamage = 5f;
    /// <summary>
    /// Starts true, so the player counts as inside until the first trigger exit.
    /// </summary>
    public bool isInRadius = true;
    public AreaChange changeArea;
    public GameObject dangerEffact;

    public AudioSource stromEyeSource;

    public GameObject playerObject;

    public AudioSource stormSource;

    public AudioClip[] stormSounds;

    void Start() {
        playerObject = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(healthDecreaseCo());
    }

    IEnumerator healthDecreaseCo() {
        float distance = 0f;
        while (true) {
            // The player is searched for again on each tick, with a one-frame wait after each
            // search, until it exists.
            if (playerObject == null) {
                playerObject = GameObject.FindGameObjectWithTag("Player");
                yield return null;
            }
            if (playerObject != null && GameConstants.shouldStartStormEye) {
                if (isInRadius == false) {
                    stromEyeSource.mute = false;
                    var playerAnim = playerObject.GetComponent<PlayerAnimatorController>();
                    if (playerAnim) {
                        playerAnim.stormEyeDecreaseHealth(healthDamage);
                        // stormEyeFlag makes the storm sound play once per stay outside; it is set
                        // again only when the player is back inside. With stayTime 1 and
                        // healthDamage 5, the player loses 5 health a second outside.
                        if (GameConstants.stormEyeFlag) {
                            GameConstants.stormEyeFlag = false;
                            stromEyeSource.Play();
                        }
                    }
                    setCamLight(false);
                } else {
                    GameConstants.stormEyeFlag = true;
                    setCamLight(true);
                }
            }
            yield return new WaitForSeconds(stayTime);
        }
    }

    public void setCamLight(bool isnormal) {
        if (isnormal) {
            dirLight.color = colors[1];
            stromEyeSource.mute = true;
        } else {
            dirLight.color = colors[0];
        }
    }

    public void PlayEnterSound() {
        stormSource.PlayOneShot(stormSounds[0]);
    }

    public void PlayExitSound() {
        stormSource.PlayOneShot(stormSounds[1]);
    }
}
