/*
 * Plays game sound effects through three audio sources: random attack clips through the inherited
 * m_Audio, dance clips swapped onto DanceSource, and reload, weapon-drop and health-fill one-shots
 * through reloadSound.
 */
using UnityEngine;

namespace JalriTec
{
	public class AudioManagerGAME : AudioManager 
	{
		[Tooltip("Sounds played on attack.")]
		public AudioClip[] attack1Sounds;
		[Tooltip("Sounds played on successfull attack.")]
		public AudioClip[] attackHitSounds;
		[Tooltip("Sounds played when opponent blocks.")]
		public AudioClip[] attackBlockSounds;

		/// <summary>
		/// The reload methods read fixed slots 0 to 8, so this array needs at least nine clips in
		/// that order, or the call throws.
		/// </summary>
		public AudioClip[] reloadSfx;

		public AudioClip[] WeaponDropSounds;

		public AudioSource reloadSound;


		/// <summary>
		/// Each dance method assigns a clip and calls Play, so starting one dance replaces the
		/// dance already playing; stopDance halts it.
		/// </summary>
		public AudioSource DanceSource;
		public AudioClip sambaDance;
		public AudioClip khalbaliDance;
		public AudioClip hiphopDance;
		public AudioClip breakDance;
		public AudioClip macarenaDance;
		public AudioClip healthFillSound;

		void Start () 
		{
			initialize();
		}

		public void playSambaDance()
		{
			DanceSource.clip = sambaDance;
			DanceSource.Play();


		}

		public void playKhalbaliDance()
		{
			DanceSource.clip = khalbaliDance;
			DanceSource.Play();

		}

		public void playHipHopDance()
		{
			DanceSource.clip = hiphopDance;
			DanceSource.Play();

		}

		public void playBreakDance()
		{
			DanceSource.clip = breakDance;
			DanceSource.Play();

		}

		public void playMacarenaDance()
		{
			DanceSource.clip = macarenaDance;
			DanceSource.Play();

		}

		public void stopDance()
		{
			DanceSource.Stop();

		}


		public void playAttack1Sound()
		{
			if (attack1Sounds.Length>0)
			{
				// Integer Random.Range excludes its upper bound, so a length of 3 gives 0, 1 or 2;
				// the Length check keeps an empty array out.
				int randInt = Random.Range(0,attack1Sounds.Length);
				m_Audio.PlayOneShot(attack1Sounds[randInt]);

			}
		}

		public void playAttackHitSound()
		{
			if(attackHitSounds.Length > 0)
			{
				int randInt = Random.Range(0, attackHitSounds.Length);
				m_Audio.PlayOneShot(attackHitSounds[randInt]);
			}
		}

		public void playAttackBlockSound()
		{
			if(attackBlockSounds.Length > 0)
			{
                int randInt = Random.Range(0, attackBlockSounds.Length);
                // This volume stays on m_Audio, so later sounds played through it are affected as
                // well.
                this.m_Audio.volume = 1f;
                this.m_Audio.PlayOneShot(attackBlockSounds[randInt]);
			}
		}


		public void PlayBlockSound()
		{
			// Needs at least two block sounds; PlayOneShot on DanceSource does not replace its
			// current dance clip.
			DanceSource.PlayOneShot(attackBlockSounds[1]);
		}

		public void PlayAssualtReload()
		{
			reloadSound.PlayOneShot(reloadSfx[0]);
		}

		public void PlayFlameReload()
		{
			reloadSound.PlayOneShot(reloadSfx[1]);
		}

		public void PlayPistolReload()
		{
			reloadSound.PlayOneShot(reloadSfx[2]);
		}

		public void PlayRocketReload()
		{
			reloadSound.PlayOneShot(reloadSfx[3]);
		}

		public void PlayGernadeReload()
		{
			reloadSound.PlayOneShot(reloadSfx[4]);
		}

		public void PlayCrossBowReload()
		{
			reloadSound.PlayOneShot(reloadSfx[5]);
		}

		public void FlameReload1()
		{
			reloadSound.PlayOneShot(reloadSfx[6]);
		}

		public void pistolReload2()
		{
			reloadSound.PlayOneShot(reloadSfx[7]);
		}

		public void pistolReload3()
		{
			reloadSound.PlayOneShot(reloadSfx[8]);
		}


		/// <summary>
		/// Drop slots use their own order (grenade 0, rocket 1, assault 2, crossbow 3, pistol 4,
		/// flame 5), so six clips are needed.
		/// </summary>
		public void PlayPistolDrop()
		{
			reloadSound.PlayOneShot(WeaponDropSounds[4]);
		}

		public void PlayAssaultDrop()
		{
			reloadSound.PlayOneShot(WeaponDropSounds[2]);
		}

		public void PlayRocketDrop()
		{
			reloadSound.PlayOneShot(WeaponDropSounds[1]);
		}

		public void PlayGernadeDrop()
		{
			reloadSound.PlayOneShot(WeaponDropSounds[0]);
		}

		public void PlayFlameDrop()
		{
			reloadSound.PlayOneShot(WeaponDropSounds[5]);
		}

		public void PlayCrossBowDrop()
		{
			reloadSound.PlayOneShot(WeaponDropSounds[3]);
		}


		public void PlayHealthFillSound()
		{
			reloadSound.PlayOneShot(healthFillSound);
		}

	}

}
