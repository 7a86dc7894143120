/*
 * Turns drag gestures into player control while a touch is held. A horizontal drag turns the
 * player, or the follow camera during a fall. While a slot's drop control is held, an upward drag
 * drops that slot's weapon. InventoryButtonData sets the touch state, drop state and weapon data
 * through the public fields, PlayerTouchStart and PlayerTouchEnd.
 */
using System.Collections;
using UnityEngine;
public class TouchController : MonoBehaviour
{
    public DragRecognizer drag;

    public GameObject player;
    public GameObject playerParent;
    public SmoothFollow2 playerFollowScript;
    private bool isPlayerTouch;
    public bool isPlayerWantToDropWeapon;

    private PlayerDropWeapon playerDropWeapon;
    public WeaponInfo.weaponName weaponName;
    public WeaponInfo weaponInfo;
    public InventoryButtonData inventoryButtonData;
    public float swipeSpeed = 10f;

    private float swipeOffSet = 10f;
    private PlayerAnimatorController playerAnimatorController;
    public SmoothFollow2 smoothFollow;

    private bool isDropWeaponFlag;

    // Use this for initialization
    IEnumerator Start()
    {
        isDropWeaponFlag = false;
        // Waits three seconds before finding the player and subscribing to drags, so gestures
        // before then are ignored.
        yield return new WaitForSeconds(3f);
        player = GameObject.FindGameObjectWithTag("Player");
        drag.OnGesture += OnDrag;
        playerParent = GameObject.FindGameObjectWithTag("playerFallParent");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(DragGesture gesture)
    {
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
		}

        if (isPlayerTouch)
        {
			if (player == null) {
				return;
			}
            if (playerAnimatorController == null)
            {
                playerAnimatorController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAnimatorController>();
            }
            if (!playerAnimatorController.isPlayerFalling)
            {
                // Yaw eases toward the current yaw plus the drag's x movement. With a fixed step
                // of 0.02 the factor is 0.2, so a 10-unit drag turns about 2 degrees per event.
                Vector3 rotation = player.transform.eulerAngles;
                player.transform.rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(rotation.x, rotation.y + (gesture.DeltaMove.x), rotation.z), Time.fixedDeltaTime * 10f);
            }
            else
            {
                // While the player is falling, the drag turns smoothFollow's RotationY instead of
                // the player.
                smoothFollow.RotationY = Mathf.Lerp(smoothFollow.RotationY, smoothFollow.RotationY + (gesture.DeltaMove.x * (1f)), Time.fixedDeltaTime * 10f);
            }
            if (isPlayerWantToDropWeapon)
            {
                // Only an upward drag of more than 2 units per event drops the weapon.
                // isDropWeaponFlag then blocks further drops until PlayerTouchEnd clears it, so
                // one hold drops at most once.
                if (gesture.DeltaMove.y > 2f)
                {
                    if (playerDropWeapon == null)
                    {
                        playerDropWeapon = FindObjectOfType<PlayerDropWeapon>();
                    }
                    if (!isDropWeaponFlag)
                    {
                        // Tutorial and offline drops happen locally. Online, DropWeaponRPC is sent
                        // with AllBuffered, so players who join later also receive it. In both
                        // cases the button is reset before the drop.
                        if (GameConstants.isTutorialMode || GameConstants.isOffLineMode)
                        {
                            isDropWeaponFlag = true;
                            inventoryButtonData.ResetButton();
                            if (playerDropWeapon != null)
                            {
                                playerDropWeapon.DropWeapon(weaponName);
                                playerDropWeapon.ResetDate(weaponInfo);
                            }
                        }
                        else if (!GameConstants.isOffLineMode)
                        {
                            isDropWeaponFlag = true;
                            inventoryButtonData.ResetButton();
                            PlayerController playerController = FindObjectOfType<PlayerController>();

                            string data = JsonController.GetJSONFromObject(weaponName);
            				var pv = GameObject.FindGameObjectWithTag("Player").GetComponent<PhotonView>();
								pv.RPC("DropWeaponRPC", PhotonTargets.AllBuffered, data);
							
							if (playerDropWeapon != null)
                            {
                                playerDropWeapon.ResetDate(weaponInfo);
                            }

                        }
                    }
                }
            }
        }
    }

    public void PlayerTouchStart()
    {
        isPlayerTouch = true;
    }

    public void PlayerTouchEnd()
    {
        isPlayerTouch = false;
        isDropWeaponFlag = false;
    }
}
