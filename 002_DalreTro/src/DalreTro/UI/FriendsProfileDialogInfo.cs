/*
 * Carries one friend's profile values to FriendsProfileDialog, and Id returns that dialog's ID so
 * the request is routed there. The constructor takes the values in the same order as the dialog's
 * SetUIParameters and stores each one unchanged.
 */
using UnityEngine;

namespace DalreTro.UI
{
	public struct FriendsProfileDialogInfo : UIInfo
	{
		public int achievments;
		public int totalFrnds;
		public int totalHandsLost;
		public int totalHandsWon;
		public int level;

		public string bestHandsWon;
		public string name;
		public string badge;
		public string gameType;

		/// <summary>
		/// Chip amounts are long, while hand counts, level and friend counts are int.
		/// </summary>
		public long maxChipsWon;
		public long bankRoll;
		public long careerWinnings;
		
		/// <summary>
		/// Drawn through the profile Image's overrideSprite.
		/// </summary>
		public Sprite pic;
		
		public FriendsProfileDialogInfo (Sprite pic, string name, string badge, string gameType, 
		                                 int level, int achievments, 
		                                 int totalFrnds, long bankRoll, 
		                                 int totalHandsWon, int totalHandsLost, 
		                                 string bestHandsWon, long maxChipsWon, long careerWinnings)		{
			this.name = name;
			this.badge = badge;
			this.gameType = gameType;
			this.level = level;
			this.achievments = achievments;
			this.totalFrnds = totalFrnds;
			this.bankRoll = bankRoll;
			this.totalHandsWon = totalHandsWon;
			this.totalHandsLost = totalHandsLost;
			this.bestHandsWon = bestHandsWon;
			this.maxChipsWon = maxChipsWon;
			this.careerWinnings = careerWinnings;
			this.pic = pic; 
		}

		#region UIInfo implementation	
		public string Id {
			get {
				return FriendsProfileDialog.ID;
			}
		}
		
		
		
		#endregion
	}
}
