/*
 * Holds a flame effect object, which stopFlameEffect hides; the object must be assigned first.
 */
using UnityEngine;

namespace JalriTec
{
	public class PlayerControl : MonoBehaviour
	{
		public GameObject flameEffect;

		// Hides the burning effect.
		public void stopFlameEffect()
		{
			flameEffect.SetActive(false);
		}
	}
}
