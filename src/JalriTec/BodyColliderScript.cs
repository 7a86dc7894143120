/*
 * Adds hit-location data to ColliderScript: a critical flag, a body part, an index and a hidden
 * serialized link to the owning RagdollManager.
 */
using UnityEngine;

namespace JalriTec
{
	public class BodyColliderScript : ColliderScript 
	{
		public bool critical = false;
		public BodyParts bodyPart = BodyParts.None;

		[SerializeField]
		[HideInInspector]
		private RagdollManager m_ParentRagdollManager;

		public int index = -1;

		public void SetParentRagdollManager (RagdollManager rm)
		{
			m_ParentRagdollManager = rm;
		}

		public RagdollManager ParentRagdollManager
		{
			get
			{
				return m_ParentRagdollManager;
			}
		}
	}
}
