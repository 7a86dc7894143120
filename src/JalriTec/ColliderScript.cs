/*
 * Caches the object's Collider on Start; other code may call Initialize earlier, and it returns
 * false with a warning when no Collider exists.
 */
using UnityEngine;

namespace JalriTec
{
	public class ColliderScript : MonoBehaviour 
	{		

		public GameObject ParentObject;
		private Collider m_Collider;

		public bool Initialize ()
		{
			if(!m_Collider)
			{
				m_Collider = GetComponent<Collider>();
				if(!m_Collider)
				{
					Debug.LogWarning("Collider scipt cannot find 'Collider' component. " + name);
					return false;
				}
			}

			return true;
		}

		void Start ()
		{
			Initialize();
		}
	}
}
