/*
 * Fills one ranking row from a FriendsTabInfo: picture, rank-up marker, rank number, name, and a
 * badge label with its sprite. showUI fills and then activates the row; hideUI only deactivates
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI {
	public class FriendsTab : MonoBehaviour, UIComponent {
		public const string ID = "FRIENDS_TAB";
		public Sprite[] badges;
		public Sprite[] onLineStatus;
		public Image dp;
		public Image rankUpImg;
		public Image statusImg;
		public Image badgeImg;
		public Text rankText;
		public Text nameText;
		public Text badgeText;
		public Text onlineText;

		public void updateUI(UIInfo uiInfo) {
			if (!(uiInfo is FriendsTabInfo)) {
				return;
			}
			FriendsTabInfo friendsTabInfo = (FriendsTabInfo)uiInfo;
			// overrideSprite changes the picture shown without replacing the Image's own sprite.
			dp.overrideSprite = friendsTabInfo.dp;
			rankUpImg.enabled = friendsTabInfo.isRankUp;
			rankText.text = friendsTabInfo.rank.ToString();
			nameText.text = friendsTabInfo.name;
			// badges needs four sprites in AMATEURE, SEMI_PRO, PRO, EXPERT order. Any other value
			// logs a warning and leaves the badge text and image as they were.
			switch (friendsTabInfo.badge) {
			case Badge.AMATEURE:
				badgeText.text = "AMATURE";
				badgeImg.sprite = badges[0];
				break;
			case Badge.SEMI_PRO:
				badgeText.text = "SEMI PRO";
				badgeImg.sprite = badges[1];
				break;
			case Badge.PRO:
				badgeText.text = "PRO";
				badgeImg.sprite = badges[2];
				break;
			case Badge.EXPERT:
				badgeText.text = "EXPERT";
				badgeImg.sprite = badges[3];
				break;
			default:
				Debug.LogWarning("Invalid badge!");
				break;
			}
		}

		public void showUI(UIInfo uiInfo) {
			updateUI(uiInfo);
			gameObject.SetActive(true);
		}

		public void hideUI(UIInfo uiInfo) {
			gameObject.SetActive(false);
		}

		public string Id {
			get {
				return ID;
			}
		}
	}
}
