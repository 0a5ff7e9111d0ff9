/*
 * Declares CPrefs, a class with only an empty constructor.
 */
using UnityEngine;
namespace com.zalrenix.dalretro.util
{
	public class CPrefs
	{
		public CPrefs ()
		{

		}
	}
}
