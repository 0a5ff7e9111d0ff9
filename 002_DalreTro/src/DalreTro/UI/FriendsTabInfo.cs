/*
 * Holds one player's row data for FriendsTab. Id returns playerId, so rows are told apart by
 * player rather than by a fixed panel id.
 */
using UnityEngine;

namespace DalreTro.UI {
	public struct FriendsTabInfo : UIInfo {
		public string playerId;
		public Sprite dp;
		public int rank;
		public string name;
		public Badge badge;
		public string level;
		public bool isOnline;
		public bool isRankUp;

		public FriendsTabInfo(string playerId, Sprite dp, int rank, string name, Badge badge, string level, bool isOnline, bool isRankUp) {
			this.playerId = playerId;
			this.dp = dp;
			this.rank = rank;
			this.name = name;
			this.badge = badge;
			this.level = level;
			this.isOnline = isOnline;
			this.isRankUp = isRankUp;
		}

		public string Id {
			get {
				return playerId;
			}
		}
	}
}
