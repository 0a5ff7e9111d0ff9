/*
 * Shows one leaderboard row. updateUI copies a RankTabInfo into the texts and picture and shows
 * the trophy for ranks 1 to 3. It also starts an image fetch whose callback calls updateUI again
 * with the stored info. Update recolors the background and glow from the rank's color pair every
 * frame. A click forwards the row's id to a parent LeaderboardManager when one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DalreTro.UI
{
    /*
	 *  RankTab is a property of the Leaderboard UI, In which user can see the different ranks of the opponents.
	 */
	public class RankTab : MonoBehaviour, UIComponent, IPointerClickHandler {

		/// <summary>
		/// Each array holds the background color at index 0 and the glow color at index 1; an array
		/// with fewer than two entries leaves both colors unchanged.
		/// </summary>
		[Header ("Rankwise colors:")]
		public Color32[] rank1Color;
		public Color32[] rank2Color;
		public Color32[] rank3Color;
		public Color32[] rank4Color;

		[Header ("Trophy:")]
		public RectTransform gold;
		public RectTransform silver;
		public RectTransform bronze;

		[Header ("Backgrounds:")]
		public Image bgImage;
		public Image glowImage;

		[Header ("components:")]
		public Image dp;
		public Text rankText;
		public Text nameText;
		public Text levelText;
		public Text chipsText;

		public string playerID;

		private LeaderboardManager leaderBoardManager;

		private RankTabInfo info;

		// Image fetcher
		private FetchImages imageFetcher;

		private void Awake()
		{
			// This is null when the row sits under a list without a LeaderboardManager, such as
			// the league list, which turns click handling off.
			leaderBoardManager = GetComponentInParent<LeaderboardManager>();
			if(imageFetcher == null) {
				imageFetcher = GetComponentInParent<FetchImages>();
			}
		}

		// On pointer click for index.
		public void OnPointerClick(PointerEventData eventData)
		{
			// league rank doesn't have a LeaderboardManager
			if (leaderBoardManager) {
				leaderBoardManager.handleProfileClick (info.Id);
			} 
		}

		/// <summary>
		/// ContextMenu lets the recolor also run from the inspector; every rank other than 1, 2 or
		/// 3, including 0 and negatives, uses rank4Color.
		/// </summary>
		[ContextMenu("update")]
		private void Update()
		{
			switch(info.rank) {
				case 1:
				if(rank1Color.Length > 1) {
					bgImage.color = rank1Color[0];
					glowImage.color = rank1Color[1];
				}
				break;
				case 2:
				if(rank2Color.Length > 1) {
					bgImage.color = rank2Color[0];
					glowImage.color = rank2Color[1];
				}
				break;
				case 3:
				if(rank3Color.Length > 1) {
					bgImage.color = rank3Color[0];
					glowImage.color = rank3Color[1];
				}
				break;
				default:
				if(rank4Color.Length > 1) {
					bgImage.color = rank4Color[0];
					glowImage.color = rank4Color[1];
				}
				break;
			}
		}

		// override UIcomponent method.
		public void updateUI(UIInfo uiInfo)
		{
			if(!(uiInfo is RankTabInfo)) {
				return;
			}
			info = (RankTabInfo) uiInfo;
            // Dot't update any UI for empty data.
			if(info.playerId == null) {
				return;
			}
			if(imageFetcher == null) {
				imageFetcher = GameObject.Find("image_fetcher").GetComponent<FetchImages>();
			}
			// On a cache hit the picture is written into the info field right away. Otherwise the
			// callback re-runs updateUI once the fetch completes, and the this check skips rows
			// destroyed in the meantime.
			info.SetImageFetcher(imageFetcher, delegate { if (this) updateUI(info); });
			dp.overrideSprite = info.dp;
			// This produces text like "7.", which WorldRank parses back by dropping the last
			// character, so the format must stay in step.
			rankText.text = info.rank + ".";
			nameText.text = info.name;
			levelText.text = info.level;
			chipsText.text = MoneyFormat.toMillionFormat(info.chips);
			playerID = info.playerId;
			// Gold
			switch(info.rank) {
				case 1:
				gold.gameObject.SetActive(true);
				silver.gameObject.SetActive(false);
				bronze.gameObject.SetActive(false);
				break;
				// silvter
				case 2:
				gold.gameObject.SetActive(false);
				silver.gameObject.SetActive(true);
				bronze.gameObject.SetActive(false);
				break;
				// bronze
				case 3:
				gold.gameObject.SetActive(false);
				silver.gameObject.SetActive(false);
				bronze.gameObject.SetActive(true);
				break;

				// default
				default:
				gold.gameObject.SetActive(false);
				silver.gameObject.SetActive(false);
				bronze.gameObject.SetActive(false);
				break;
			}
		}

        // Shows the UI.
        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            gameObject.SetActive(true);
        }

        // Hide the UI
        public void hideUI(UIInfo uiInfo)
        {
            gameObject.SetActive(false);
        }

        public string Id
        {
            get { return string.Empty; }
        }
    }
}
