/*
 * Builds a league list. updateUI clears the container, fills the top and bottom pinned tabs with
 * the player's entry, spawns one RankTab per entry and remembers the row whose rank matches the
 * player. Each frame, Update compares that row's position with the pinned tabs. It shows the
 * bottom tab while the player's row sits below it and the top tab while the row sits above it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI {
	public class MyLeagueRank : MonoBehaviour, UIComponent {

		public const string ID = "my_league";

		public RectTransform rankTabTop;

		public RectTransform rankTabBottom;

		public RectTransform rankTabPrefab;

		public RectTransform rankTabContainer;

		public Text extraMessage;

		private RectTransform rankTab;

        private void Awake()
        {
			// The pinned tabs start hidden; Update can only reveal them after updateUI has set
			// rankTab.
			rankTabTop.gameObject.SetActive(false);
			rankTabBottom.gameObject.SetActive(false);
			extraMessage.text = "empty...";
        }

		// Unity callbacks
		void Update () {

			// There is nothing to track until updateUI finds the player's row; Unity's
			// destroyed-object check also makes this return when the remembered row was cleared
			// and no new row matched.
			if (!rankTabTop || !rankTabBottom || !rankTab) {
				return;
			}

			if (rankTab.position.y < rankTabBottom.position.y && !rankTabBottom.gameObject.activeSelf) {
				rankTabBottom.gameObject.SetActive (true);
			} else if (rankTab.position.y >= rankTabBottom.position.y) {
				rankTabBottom.gameObject.SetActive (false);
			}

			// Rank tab top
			if (rankTab.position.y > rankTabTop.position.y && !rankTabTop.gameObject.activeSelf) {
				rankTabTop.gameObject.SetActive (true);
			} else if (rankTab.position.y <= rankTabTop.position.y) {
				rankTabTop.gameObject.SetActive (false);
			}
		}

		public void updateUI(UIInfo uiInfo)
		{
            if(!(uiInfo is MyLeagueInfo)) {
                return;
            }
			destroyChilds (rankTabContainer.transform);
			MyLeagueInfo info = (MyLeagueInfo) uiInfo;
			rankTabTop.GetComponent<RankTab> ().updateUI (info.playerInfo);
			rankTabBottom.GetComponent<RankTab> ().updateUI (info.playerInfo);
			if (info.infoArray != null) {
				foreach (RankTabInfo tabInfo in info.infoArray) {
					RectTransform temp = Instantiate (rankTabPrefab);
					temp.SetParent (rankTabContainer, false);
                    temp.GetComponent<RankTab>().updateUI(tabInfo);
                    // Rows are matched by rank only, so when ranks repeat, the last matching row
                    // wins.
                    if (info.playerInfo.rank == tabInfo.rank) {
						rankTab = temp;
					}
				}
			}
			extraMessage.text = info.extraMessage;
		}

		// Shows the UI.
		public void showUI(UIInfo uiInfo)
		{
			updateUI (uiInfo);
		}

		// Hide the UI
		public void hideUI(UIInfo uiInfo)
		{
		}

		private void destroyChilds(Transform transform) 
        {
			int total = transform.childCount;
			for (int i = 0; i < total; i++) {
				// Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay
				// stable through this loop.
				Destroy (transform.GetChild (i).gameObject);
			}
		}

        public string Id
        {
            get { return ID; }
        }
    }
}
