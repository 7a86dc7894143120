/*
 * Tags a ground surface with footstep clips and a type name; typeHash stays -1 until Start hashes
 * the name.
 */
using UnityEngine;

namespace JalriTec
{
	public class FootstepsAudio : MonoBehaviour 
	{
		[Tooltip("Footsteps sound clip array.")]
		public AudioClip[] FootstepClips;
		[Tooltip("Name of ground type.")]
		public string type = "Default";
		[HideInInspector]
		public int typeHash = -1;

		void Start ()
		{
			typeHash = Animator.StringToHash(type);
		}
	}
}
