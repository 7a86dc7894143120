/*
 * Caches the AudioSource on its own GameObject when initialize is called.
 */
using UnityEngine;

namespace JalriTec
{
	public class AudioManager : MonoBehaviour
	{
		public AudioSource m_Audio;

		public void initialize()
		{
			m_Audio = GetComponent<AudioSource>();
		}
	}
}
