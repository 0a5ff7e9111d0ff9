/*
 * Three string constants for seat labels.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.poker {
	public class SeatName {
		public const string SB = "sb";
		public const string BB = "bb";
		public const string XX = "xx";
	}
}
