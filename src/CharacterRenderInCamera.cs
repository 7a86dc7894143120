/*
 * An empty component with no fields or Unity messages; it only marks its GameObject.
 */
using UnityEngine;

public class CharacterRenderInCamera : MonoBehaviour
{
}
