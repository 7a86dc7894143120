/*
 * Turns each HUD press and release into a change on the object tagged "Player". Punch, Jump and
 * Dive set the Animator bool of that name, firing goes to InventoryGunController.firingStatus, and
 * blocking goes to PlayerAnimatorController.block. The player is looked up on every call, and if
 * none is found the call does nothing.
 */
using UnityEngine;

/// <summary>
/// The HUD buttons. Each Down handler presses its action for the local player, and each Up handler
/// releases it, when there is one.
/// </summary>
public class HudContol : MonoBehaviour
{
    public Transform playerHealth;

    public void OnPunchDown()
    {
        SetAnimatorFlag("Punch", true);
    }

    public void OnPunchUp()
    {
        SetAnimatorFlag("Punch", false);
    }

    public void OnJumpButtonDown()
    {
        SetAnimatorFlag("Jump", true);
    }

    public void OnJumpButtonUp()
    {
        SetAnimatorFlag("Jump", false);
    }

    public void OnDiveDown()
    {
        SetAnimatorFlag("Dive", true);
    }

    public void OnDiveUp()
    {
        SetAnimatorFlag("Dive", false);
    }

    public void OnFiringButtonDown()
    {
        SetFiring(true);
    }

    public void OnFiringButtonUp()
    {
        SetFiring(false);
    }

    public void OnBlockDown()
    {
        SetBlock(true);
    }

    public void OnBlockUp()
    {
        SetBlock(false);
    }

    private void SetFiring(bool isFiring)
    {
        // The lookup runs on each press, so a player spawned later is found. The tagged object
        // must carry an InventoryGunController, which Character in GameScenes adds.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<InventoryGunController>().firingStatus(isFiring);
        }
    }

    private void SetBlock(bool block)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<PlayerAnimatorController>().block = block;
        }
    }

    private void SetAnimatorFlag(string flag, bool value)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<Animator>().SetBool(flag, value);
        }
    }
}
