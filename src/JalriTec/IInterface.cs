/*
 * Declares the attack callback signatures and the interfaces through which characters exchange
 * combat state, attack notifications and equipment.
 */
using UnityEngine;

namespace JalriTec {
	/// <summary>
	/// The blocking flag is passed by ref, so a handler can change the caller's value as well as
	/// return a bool result.
	/// </summary>
	public delegate bool OnAttackedkDelegate(ICharacterProperties attacker, int attackType, int perHitAdditionalDamage, ref bool blocking, GameObject attackerGameobject);
	public delegate void OnAttackDelegate(ICharacterProperties attacker, int attackType);

	public interface IEquipable
	{
		void setEquipment(Equipment equipment);
	}

	public interface ICharacterProperties
	{
		/// <summary>
		/// Only takingHit has a setter here, so code holding the interface can change it while
		/// every other property is read-only.
		/// </summary>
		bool takingHit {
			get;
			set;
		}
		bool inCombat {
			get;
		}

		bool isDead {
			get;
		}
		Stats stats {
			get;
		}
		TPCharacter character {
			get;
		}
		Transform transform {
			get;
		}

		Vector3 position {
			get;
		}
		AudioManagerGAME audioManager {
			get;
		}
		void attack_end_notify(ICharacterProperties cp, int type);
		void attack_start_notify(ICharacterProperties cp, int type);
		/// <summary>
		/// Takes the same arguments as OnAttackedkDelegate, so this method can be assigned to that
		/// delegate.
		/// </summary>
		bool attacked(ICharacterProperties attacker, int hitType, int perHitAdditionalDamage, ref bool blocking, GameObject attackerObj);
	}
}
