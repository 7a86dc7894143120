/*
 * On Start, fills each entry's typeHash from its type name with the same Animator hashing
 * FootstepsAudio uses.
 */
using UnityEngine;

namespace JalriTec
{
	public class FootstepsAudioUser : MonoBehaviour 
	{
		[SerializeField]
		public FootstepsStruct[] footstepsClips;

		void Start ()
		{
			for(int i = 0; i < footstepsClips.Length; i++)
			{
				footstepsClips[i].typeHash = Animator.StringToHash(footstepsClips[i].type);
			}
		}
	}
}
