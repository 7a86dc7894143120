/*
 * Per-object health and damage, starting at 100 and 10.
 */
using UnityEngine;

namespace JalriTec
{
	public class Stats : MonoBehaviour
	{
		public int health = 100;
		public int damage = 10;
	}
}
