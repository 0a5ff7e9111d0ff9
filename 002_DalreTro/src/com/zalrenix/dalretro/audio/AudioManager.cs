/*
 * Makes Unity add an AudioSource wherever this component is attached.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.audio
{
	[RequireComponent(typeof(AudioSource))]
	public class AudioManager : MonoBehaviour
	{
	}
}
