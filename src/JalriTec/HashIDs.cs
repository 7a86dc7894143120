/*
 * Holds hashed Animator parameter names in static fields. The to* methods swap Attack1Bool to
 * another weapon's attack parameter. Because the fields are static, one swap changes the value
 * every caller sees.
 */
using UnityEngine;

namespace JalriTec
{
	/// <summary>
	/// Animator parameter hashes. Attack1Bool points at the attack parameter of the weapon in hand.
	/// </summary>
	public static class HashIDs
	{
		/// <summary>
		/// Starts on "Attack1" and keeps the last to* choice; no method here sets it back.
		/// </summary>
		public static int Attack1Bool = Animator.StringToHash("Attack1");
		public static int StrafeBool = Animator.StringToHash("Strafe");
		public static int OnGroundBool = Animator.StringToHash("OnGround");

		public static void toShooting()
		{
			Attack1Bool = Animator.StringToHash("Shooting");
		}

		public static void toPistol()
		{
			Attack1Bool = Animator.StringToHash("PistolShooting");
		}

		public static void toFlameThrower()
		{
			Attack1Bool = Animator.StringToHash("FlameThrowing");
		}

		public static void toCrossBow()
		{
			Attack1Bool = Animator.StringToHash("CrossBowShooting");
		}

		public static void toGernade()
		{
			Attack1Bool = Animator.StringToHash("GernadeThrowing");
		}

		public static void toRocketLauncher()
		{
			Attack1Bool = Animator.StringToHash("RocketShooting");
		}
	}
}
