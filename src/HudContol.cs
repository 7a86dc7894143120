using UnityEngine;

/// <summary>
/// The HUD buttons. Each Up handler releases its action for the local player, when there is one.
/// </summary>
public class HudContol : MonoBehaviour
{
    public Transform playerHealth;

    public void OnPunchUp()
    {
        ReleaseAnimatorFlag("Punch");
    }

    public void OnJumpButtonUp()
    {
        ReleaseAnimatorFlag("Jump");
    }

    public void OnDiveUp()
    {
        ReleaseAnimatorFlag("Dive");
    }

    public void OnFiringButtonUp()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<InventoryGunController>().firingStatus(false);
        }
    }

    public void OnBlockUp()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<PlayerAnimatorController>().block = false;
        }
    }

    private void ReleaseAnimatorFlag(string flag)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.GetComponent<Animator>().SetBool(flag, false);
        }
    }
}
