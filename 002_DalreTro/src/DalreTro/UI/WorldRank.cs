using UnityEngine;
using System.Collections.Generic;

namespace DalreTro.UI {
	// World rank UI
	public class WorldRank : MonoBehaviour, UIComponent {
		// Id of the world rank.
		public const string ID = "world_rank";
		// Rank tab used to show current player.
		public RectTransform rankTabTop;
		// Rank tab used to show next higher rank user to current user
		public RectTransform rankTabBottom;
		// Rank tab prefab used to show to the all the rank for this league.
		public RectTransform rankTabPrefab;
		// Container game object to hold all the leaderboard rank tabs.
		public RectTransform rankTabContainer;
		// Cached the attached image obejct.
		private FetchImages imageFetcher;
		private RectTransform rankTab;

		private WorldRankInfo info;

		// MonoBehviour methods

        private void Awake()
        {
			rankTabTop.gameObject.SetActive(false);
			rankTabBottom.gameObject.SetActive(false);
        }

		/// <summary>
		/// Rows exist only while the component is enabled, so each show rebuilds them from the next
		/// info.
		/// </summary>
		private void OnDisable()
		{
			destroyChilds (rankTabContainer.transform);
		}

		// Unity callbacks
		void Update () {
		}

		/// <summary>
		/// Reads the rank back from text like "12." by dropping the last character; int.Parse
		/// throws on text not in that form. Returns null if no row matches.
		/// </summary>
		private RectTransform GetMyRankTab()
		{
			foreach(RectTransform child in rankTabContainer) {
				string rank = child.GetComponent<RankTab>().rankText.text;
				if(int.Parse(rank.Remove(rank.Length - 1)) == info.playerInfo.rank) {
					// Found the rank tab
					return child;
				}
			}
			return null;
		}

        // Update the UI
		public void updateUI(UIInfo uiInfo)
		{
            if(!(uiInfo is WorldRankInfo)) {
                return;
            }
			WorldRankInfo info = (WorldRankInfo) uiInfo;
			this.info = info;

			if (!imageFetcher)
				imageFetcher = GameObject.Find ("image_fetcher").GetComponent<FetchImages> ();

			rankTabTop.FindChild("rank_tab").GetComponent<RankTab>().updateUI(info.playerInfo);
			rankTabBottom.FindChild("rank_tab").GetComponent<RankTab>().updateUI(info.playerInfo);
            // A null infoArray keeps the current rows and the cache.
            if (info.infoArray != null) {
				destroyChilds (rankTabContainer.transform);
				// Pruned before the new rows ask for images, so kept players hit the cache and
				// dropped ones are removed.
				RemoveRedundentCacheImages (info.infoArray);
				imageFetcher.totalImages = info.infoArray.Length;
                foreach (RankTabInfo tabInfo in info.infoArray) {
                    RectTransform temp = Instantiate(rankTabPrefab);
                    temp.SetParent(rankTabContainer, false);
					temp.name = tabInfo.name;
                    temp.GetComponent<RankTab>().updateUI(tabInfo);
                }
            }
        }

		private void RemoveRedundentCacheImages(RankTabInfo[] newInfo)
		{
			if(imageFetcher.imgCache.Count == 0) {
				return;	
			}

			// A copy is enumerated so the loop stays valid if remove changes imgCache. Example:
			// with cache {a, b, c} and rows {b, d}, a and c are removed.
			foreach (KeyValuePair<string,Sprite> pair in new Dictionary<string,Sprite>(imageFetcher.imgCache)) {
				int i = 0;
				for(; i < newInfo.Length; i++) {
					if (pair.Key == newInfo[i].Id) {
						break;
					}
				}
				if (i == newInfo.Length) {
					imageFetcher.remove (pair.Key);
				}
			}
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
				Destroy (transform.GetChild (i).gameObject);
			}
		}

		// Id of the world rank.
        public string Id
        {
            get { return ID; }
        }
    }
}
