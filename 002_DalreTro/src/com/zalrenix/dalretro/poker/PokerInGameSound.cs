/*
 * Loads a configured list of poker sound clips into one static array and plays them by slot on
 * whichever AudioSource is passed in. Start sizes the array from PokerData's sound list, and a
 * coroutine fills it one clip at a time, so slot i receives the load result for sounds[i] and
 * stays null until then. The static play methods all read that array, so a Start must have run
 * first, and OnDestroy clears it. Slots 0 to 4 hold table sounds. Slots 5 to 28 form four blocks
 * of six player sounds, each ordered all_in, bet, call, check, fold, raise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.casino;

namespace com.zalrenix.dalretro.poker {
	public class PokerInGameSound : MonoBehaviour {
		/// <summary>
		/// It is static so the static play methods can reach it. Every instance shares it, and each
		/// Start replaces it.
		/// </summary>
		private static AudioClip[] audioClips;
		/// <summary>
		/// Not assigned in this class, so AdjustMusic needs it set from elsewhere before it is
		/// called.
		/// </summary>
		public static AudioSource ambientSoundAudioSource;

		void Start() {
			var pokerData = PokerData.Instance;
			// The player sounds read up to slot 28, so the configured list needs at least 29
			// entries for them.
			audioClips = new AudioClip[pokerData.pokerSounds.sounds.Length];

			LoadAudioClips ();
		}

		void LoadAudioClips() {
			StartCoroutine (LoadPlayerAudioClipsAsync ());
		}

		IEnumerator LoadPlayerAudioClipsAsync() {
			PokerData pokerData = PokerData.Instance;
			int totalAudioClips = pokerData.pokerSounds.sounds.Length;
			ResourceRequest resourceRequest = null;
			for (int i = 0; i < totalAudioClips; i++) {
				resourceRequest = Resources.LoadAsync<AudioClip> (pokerData.pokerSounds.sounds [i]);
				// Polls at each frame end until the load finishes, so clips load strictly one
				// after another.
				while (!resourceRequest.isDone) {
					yield return new WaitForEndOfFrame ();
				}
				// A failed load, or an asset that is not an AudioClip, leaves null here, and the
				// player-sound methods skip null slots.
				audioClips [i] = resourceRequest.asset as AudioClip;
			}
		}


		public static void PlaySound(AudioSource audioSource, string action) {
			// When sound is off, nothing is assigned to the source.
			if (!C.isSound) {
				return;
			}

			// Each table action maps to a fixed slot from 0 to 4, and an unknown action plays
			// nothing.
			if (action == "distribute_hole_cards") {
				//Play Card Distributing
				audioSource.clip = audioClips [0];
				audioSource.Play ();
			} else if (action == "distribute_community_cards") {
				//Play Card Distributing
				audioSource.clip = audioClips [1];
				audioSource.Play ();
			} else if (action == "win") {
				//Play Win
				audioSource.clip = audioClips [2];
				audioSource.Play ();
			} else if (action == "all_in") {
				audioSource.clip = audioClips [3];
				audioSource.Play ();
			} else if (action == "throw_coins") {
				audioSource.clip = audioClips [4];
				audioSource.Play ();
			}
		}

        public static void PlayPokerPlayerSound(AudioSource audioSource, string action, int typeIndex, int soundType)
        {
            if (!C.isSound)
            {
                return;
            }

            // typeIndex 0 picks the male blocks and 1 the female blocks. soundType 0 picks the
            // first block of that pair and any other value the second. Any other typeIndex plays
            // nothing.
            switch (typeIndex)
            {
                case 0:
                    if (soundType == 0)
                    {
                        PlayFirstMaleSound(audioSource, action);
                    }
                    else
                    {
                        PlaySecondMaleSound(audioSource, action);
                    }
                    break;
                case 1:
                    if (soundType == 0)
                    {
                        PlayFirstFemaleSound(audioSource, action);
                    }
                    else
                    {
                        PlaySecondFemaleSound(audioSource, action);
                    }
                    break;
            }
		}

        /// <summary>
        /// Second male block, slots 23 to 28. Each clip plays only if it has loaded.
        /// </summary>
        private static void PlaySecondMaleSound(AudioSource audioSource, string action) { 
            if (action == "all_in")
            {
                if (audioClips[23] != null)
                {
                    audioSource.clip = audioClips[23];
                    audioSource.Play();
                }
            }
            else if (action == "bet")
            {
                if (audioClips[24] != null)
                {
                    audioSource.clip = audioClips[24];
                    audioSource.Play();
                }
            }
            else if (action == "call")
            {
                if (audioClips[25] != null)
                {
                    audioSource.clip = audioClips[25];
                    audioSource.Play();
                }
            }
            else if (action == "check")
            {
                if (audioClips[26] != null)
                {
                    audioSource.clip = audioClips[26];
                    audioSource.Play();
                }
            }
            else if (action == "fold")
            {
                if (audioClips[27] != null)
                {
                    audioSource.clip = audioClips[27];
                    audioSource.Play();
                }
            }
            else if (action == "raise")
            {
                if (audioClips[28] != null)
                {
                    audioSource.clip = audioClips[28];
                    audioSource.Play();
                }
            }
        }

        /// <summary>
        /// First male block, slots 17 to 22, in the same action order as the other blocks.
        /// </summary>
        private static void PlayFirstMaleSound(AudioSource audioSource, string action) {
            if (action == "all_in")
            {
                if (audioClips[17] != null)
                {
                    audioSource.clip = audioClips[17];
                    audioSource.Play();
                }
            }
            else if (action == "bet")
            {
                if (audioClips[18] != null)
                {
                    audioSource.clip = audioClips[18];
                    audioSource.Play();
                }
            }
            else if (action == "call")
            {
                if (audioClips[19] != null)
                {
                    audioSource.clip = audioClips[19];
                    audioSource.Play();
                }
            }
            else if (action == "check")
            {
                if (audioClips[20] != null)
                {
                    audioSource.clip = audioClips[20];
                    audioSource.Play();
                }
            }
            else if (action == "fold")
            {
                if (audioClips[21] != null)
                {
                    audioSource.clip = audioClips[21];
                    audioSource.Play();
                }
            }
            else if (action == "raise")
            {
                if (audioClips[22] != null)
                {
                    audioSource.clip = audioClips[22];
                    audioSource.Play();
                }
            }
        }

        /// <summary>
        /// Second female block, slots 11 to 16.
        /// </summary>
        private static void PlaySecondFemaleSound(AudioSource audioSource, string action) { 
            if (action == "all_in")
            {
                if (audioClips[11] != null)
                {
                    audioSource.clip = audioClips[11];
                    audioSource.Play();
                }
            }
            else if (action == "bet")
            {
                if (audioClips[12] != null)
                {
                    audioSource.clip = audioClips[12];
                    audioSource.Play();
                }
            }
            else if (action == "call")
            {
                if (audioClips[13] != null)
                {
                    audioSource.clip = audioClips[13];
                    audioSource.Play();
                }
            }
            else if (action == "check")
            {
                if (audioClips[14] != null)
                {
                    audioSource.clip = audioClips[14];
                    audioSource.Play();
                }
            }
            else if (action == "fold")
            {
                if (audioClips[15] != null)
                {
                    audioSource.clip = audioClips[15];
                    audioSource.Play();
                }
            }
            else if (action == "raise")
            {
                if (audioClips[16] != null)
                {
                    audioSource.clip = audioClips[16];
                    audioSource.Play();
                }
            }
        }

        /// <summary>
        /// First female block, slots 5 to 10.
        /// </summary>
        private static void PlayFirstFemaleSound(AudioSource audioSource, string action) { 
            if (action == "all_in")
            {
                if (audioClips[5] != null)
                {
                    audioSource.clip = audioClips[5];
                    audioSource.Play();
                }
            }
            else if (action == "bet")
            {
                if (audioClips[6] != null)
                {
                    audioSource.clip = audioClips[6];
                    audioSource.Play();
                }
            }
            else if (action == "call")
            {
                if (audioClips[7] != null)
                {
                    audioSource.clip = audioClips[7];
                    audioSource.Play();
                }
            }
            else if (action == "check")
            {
                if (audioClips[8] != null)
                {
                    audioSource.clip = audioClips[8];
                    audioSource.Play();
                }
            }
            else if (action == "fold")
            {
                if (audioClips[9] != null)
                {
                    audioSource.clip = audioClips[9];
                    audioSource.Play();
                }
            }
            else if (action == "raise")
            {
                if (audioClips[10] != null)
                {
                    audioSource.clip = audioClips[10];
                    audioSource.Play();
                }
            }
        }

		/// <summary>
		/// Follows the music setting: the ambient source is paused when music is off, and otherwise
		/// it is unpaused and Play is called.
		/// </summary>
		public static void AdjustMusic() {
			if (!C.isMusic) {
				ambientSoundAudioSource.Pause ();
			} else {
				ambientSoundAudioSource.UnPause ();
				ambientSoundAudioSource.Play ();
			}
		}

		void OnDestroy() {
			// Dropping the static array's references lets UnloadUnusedAssets free the clips. Play
			// calls after this need a new Start to fill the array again.
			audioClips = null;

			Resources.UnloadUnusedAssets ();
		}
	}
}
