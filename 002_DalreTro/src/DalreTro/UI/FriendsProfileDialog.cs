/*
 * Displays a friend's profile: updateUI takes a FriendsProfileDialogInfo and writes each of its
 * values into the matching Text or Image through SetUIParameters. showUI only activates the object
 * and does not apply the info, so the fields are filled by a separate updateUI call. Any other
 * info type leaves the fields unchanged. This dialog has no background and no UIRoot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
	public class FriendsProfileDialog : MonoBehaviour, DialogComponent
	{
		
		public const string ID = "FRIENDS_PROFILE_DIALOG";
		
		public Text name;
		public Text badge;
		public Text achievments;
		public Text friends;
		public Text bankroll;
		public Text totalHandsWon;
		public Text totalHandsLost;
		public Text bestHandsWon;
		public Text maxChipsWon;
		public Text careerWinning;
		public Text gameType;
		public Text level;
		public Image profilePic;
		
		#region UIComponent implementation
		
		public void updateUI (UIInfo uiInfo)
		{
			if (uiInfo is FriendsProfileDialogInfo) {
				FriendsProfileDialogInfo info = (FriendsProfileDialogInfo)uiInfo;
				SetUIParameters (info.pic, info.name, info.badge, info.gameType, info.level, 
				                 info.achievments, info.totalFrnds, info.bankRoll, info.totalHandsWon, 
				                 info.totalHandsLost, info.bestHandsWon, info.maxChipsWon, info.careerWinnings);
			}
		}
		
		public void showUI (UIInfo uiInfo)
		{
			gameObject.SetActive (true);
		
		}
		
		public void hideUI (UIInfo uiInfo)
		{
			gameObject.SetActive (false);
		}
		
		public bool IsVisible {
			
			get {
				
				return gameObject.activeInHierarchy;
			}
		}
		
		#endregion
		
		#region DialogComponent implementation
		
		
		public string Id {
			
			get {
				
				return ID;
			}
			
		}
		
		#endregion
		
		/// <summary>
		/// Numbers use their default ToString, with no separators or abbreviation. A bankroll of
		/// 1500000 shows as 1500000, and level 7 shows as LEVEL 7. bestHandsWon is shown as given.
		/// </summary>
		void SetUIParameters (Sprite pic, string name, string badge, string gameType, int level, int achievments, int totalFrnds, long bankRoll, int totalHandsWon, int totalHandsLost, string bestHandsWon, long maxChipsWon, long careerWinnings)
		{
			this.name.text = name;
			this.badge.text = badge;
			this.gameType.text = gameType;
			this.level.text = "LEVEL " + level.ToString ();
			this.achievments.text = achievments.ToString ();
			this.friends.text = totalFrnds.ToString ();
			this.bankroll.text = bankRoll.ToString ();
			this.totalHandsWon.text = totalHandsWon.ToString ();
			this.totalHandsLost.text = totalHandsLost.ToString ();
			this.bestHandsWon.text = bestHandsWon;
			this.maxChipsWon.text = maxChipsWon.ToString ();
			this.careerWinning.text = careerWinnings.ToString ();
			// overrideSprite changes what is drawn without replacing the Image's assigned sprite;
			// a null pic falls back to that sprite.
			this.profilePic.overrideSprite = pic;
		}
	}
}
