/*
 * Only holds a public isLocal flag; no input is read here.
 */
using UnityEngine;

public class PlayerInputController : MonoBehaviour
{
    public bool isLocal;
}
