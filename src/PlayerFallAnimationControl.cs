/*
 * Only holds a parachute GameObject reference and has no behaviour.
 */
using UnityEngine;

public class PlayerFallAnimationControl : MonoBehaviour
{
    public GameObject parachute;
}
