/*
 * Shows a friends ranking list, plus two fixed copies of the player's own row, one at the top and
 * one at the bottom. A copy is visible only while the player's row in the list has scrolled past
 * it. updateUI builds one list row per entry and remembers the row whose rank equals the player's.
 * Update then compares that row's world y with each fixed copy every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
	public class FriendsProfile : MonoBehaviour, UIComponent 
	{
		public const string ID = "friends_profile";
		public FriendsTab friendsTabTop;
		public FriendsTab friendsTabBottom;
		public RectTransform rankTabPrefab;
		public RectTransform rankTabContainer;
		public Text extraMessage;
		/// <summary>
		/// The list row whose rank matches the player's; Update does nothing while it is unset, so
		/// both copies stay hidden as Awake left them.
		/// </summary>
		private RectTransform rankTab;

		void Awake ()
		{
			this.friendsTabTop.gameObject.SetActive(false);
			this.friendsTabBottom.gameObject.SetActive(false);
			extraMessage.text = "";
		}

		void Update ()
		{
			if ((!friendsTabTop) || (!friendsTabBottom) || (!rankTab)) {
				return;
			}
			// A y below the bottom copy means the player's row is off the lower edge, so the
			// bottom copy stands in for it. The activeSelf test stops it being re-activated every
			// frame; the top copy mirrors this for rows above it.
			if ((rankTab.position.y < friendsTabBottom.transform.position.y) && (!friendsTabBottom.gameObject.activeSelf)) {
				friendsTabBottom.gameObject.SetActive(true);
			} else if (rankTab.position.y >= friendsTabBottom.transform.position.y) {
				friendsTabBottom.gameObject.SetActive(false);
			}
			if ((rankTab.position.y > friendsTabTop.transform.position.y) && (!friendsTabTop.gameObject.activeSelf)) {
				friendsTabTop.gameObject.SetActive(true);
			} else if (rankTab.position.y <= friendsTabTop.transform.position.y) {
				friendsTabTop.gameObject.SetActive(false);
			}
		}

		public void updateUI(UIInfo uiInfo)
		{
			if (!(uiInfo is FriendsProfileInfo)) {
				return;
			}
			// The same player data fills both fixed copies.
			FriendsProfileInfo friendsProfileInfo = (FriendsProfileInfo)uiInfo;
			friendsTabTop.updateUI(friendsProfileInfo.playerInfo);
			friendsTabBottom.updateUI(friendsProfileInfo.playerInfo);
			if (friendsProfileInfo.infoArray != null) {
                foreach (FriendsTabInfo info in friendsProfileInfo.infoArray) {
                    var tab = Instantiate(rankTabPrefab);
					tab.SetParent(rankTabContainer, false);
					tab.GetComponent<FriendsTab>().updateUI(info);
					// If several entries share the player's rank, the last one wins; if none
					// matches, rankTab keeps its earlier value.
					if (friendsProfileInfo.playerInfo.rank == info.rank) {
						rankTab = tab;
					}
				}
			}
			extraMessage.text = friendsProfileInfo.extraMessage;
		}

		public void showUI(UIInfo uiInfo)
		{
			updateUI(uiInfo);
		}

		public void hideUI(UIInfo uiInfo)
		{
		}

		public string Id
		{
			get
			{
				return ID;
			}
		}
	}
}
