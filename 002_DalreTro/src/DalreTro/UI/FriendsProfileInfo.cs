/*
 * Carries what FriendsProfile.updateUI needs: the player's own row, the list rows and an extra
 * message. Its Id equals FriendsProfile.ID.
 */
using UnityEngine;

namespace DalreTro.UI {
	public struct FriendsProfileInfo : UIInfo {
		public FriendsTabInfo playerInfo;
		public FriendsTabInfo[] infoArray;
		public string extraMessage;

		public FriendsProfileInfo(FriendsTabInfo playerInfo, FriendsTabInfo[] infoArray, string extraMessage) {
			this.playerInfo = playerInfo;
			this.infoArray = infoArray;
			this.extraMessage = extraMessage;
		}

		/// <summary>
		/// The shorter form leaves the message empty, so FriendsProfile clears its label.
		/// </summary>
		public FriendsProfileInfo(FriendsTabInfo playerInfo, FriendsTabInfo[] infoArray) {
			this.playerInfo = playerInfo;
			this.infoArray = infoArray;
			this.extraMessage = string.Empty;
		}

		public string Id {
			get {
				return "friends_profile";
			}
		}
	}
}
