/*
 * Serializable record pairing a named footstep type with its audio clips.
 */
using UnityEngine;
using JalriTec;

namespace JalriTec
{
	[System.Serializable]
	public struct FootstepsStruct
	{
		public string type;
		public AudioClip[] clips;  
		[HideInInspector]
		public int typeHash;
	}
}
