/*
 * Only holds an autoAim GameObject reference; no movement code here.
 */
using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
    public GameObject autoAim;
}
