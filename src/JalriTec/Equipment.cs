using UnityEngine;

namespace JalriTec
{
	[System.Serializable]
	public class Equipment 
	{
		public Transform weapon;
		public Transform shield;
		public RuntimeAnimatorController controller;
		public AudioClip[] attackSounds;
		public AudioClip[] attackHitSounds;
		public AudioClip[] blockSounds;
		public float range = 1.5f;
		public float attack_speed = 1f; 
		public int damage = 10;
		
		private Vector3 m_OrigPositionW;
		private Vector3 m_OrigPositionS;
		private Vector3 m_OrigScaleW;
		private Vector3 m_OrigScaleS;
		private Quaternion m_OrigRotationW;
		private Quaternion m_OrigRotationS;
		private Transform m_OrigParent;
		[HideInInspector] public bool set = false; // equipped or not
		
		public void initialize () // call when attaching to hero
		{
			if(weapon)
			{
				m_OrigPositionW = weapon.localPosition;
				// World rotation is stored, so drop restores the orientation from attach time
				// whatever the parent.
				m_OrigRotationW = weapon.rotation;
				m_OrigScaleW 	= weapon.localScale;
			}
			if(shield)
			{
				m_OrigPositionS = shield.localPosition;
				m_OrigRotationS = shield.rotation;
				m_OrigScaleS 	= shield.localScale;
			}
			// The original parent is read from the weapon, or from the shield when there is no weapon.
			m_OrigParent = weapon ? weapon.transform.parent : shield ? shield.parent : null;
		}
		
		public void drop (Vector3? position = null) // drop weapon/shield
		{
			// Moving the original parent first makes the restored local positions land at the drop
			// point.
			if(position.HasValue && m_OrigParent) // try to reset the position of where it dropped first
			{
				m_OrigParent.position = position.Value;
			}
			
			if(weapon) // detach and set scale/rotation
			{
				weapon.SetParent(m_OrigParent, true);
				weapon.localPosition = m_OrigPositionW;
				weapon.rotation = m_OrigRotationW;
				weapon.localScale = m_OrigScaleW;
			}
			if(shield) // detach and set scale/rotation
			{
				shield.SetParent(m_OrigParent, true);
				shield.localPosition = m_OrigPositionS;
				shield.rotation = m_OrigRotationS;
				shield.localScale = m_OrigScaleS;
			}
			set = false;
		}

        /// <summary>
        /// Lets callers write if(equipment); inside, == compares references, so it does not
        /// recurse.
        /// </summary>
        public static implicit operator bool(Equipment exists)
        {
            return !(exists == null);
        }
	}
}
