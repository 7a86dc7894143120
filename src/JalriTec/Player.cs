/*
 * An empty component with no fields or Unity messages; it only marks its GameObject.
 */
using UnityEngine;

namespace JalriTec
{
	public class Player : MonoBehaviour
	{
	}
}
