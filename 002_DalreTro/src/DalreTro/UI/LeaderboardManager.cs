using UnityEngine;

namespace DalreTro.UI {
	public class LeaderboardManager : MonoBehaviour , UIComponent{

		public const string ID = "leaderboard_manager";

		// Holds user profile UI
		public UserProfile userProfile;
		// Holds world rank UI
		public WorldRank worlRank;
		// Root object.
		private UIRoot uiRoot;
		// Information array to holds the world rank information.
		private RankTabInfo[] arr;

        /// <summary>
        /// Resolved once. Without a UIRoot ancestor it stays null, and the click handlers only log
        /// a warning.
        /// </summary>
        private void Awake()
        {
			uiRoot = GetComponentInParent<UIRoot>();
        }

        private void OnEnable()
        {
            if(uiRoot != null) {
				// OnEnable runs on every activation, so this event is sent each time the
				// leaderboard is shown, not only the first time.
				uiRoot.invokeEventListener(new LeaderboardEvent(LeaderboardEvent.ON_LEADERBOARD_ACTIVE));
			}
        }

        // Update the UI 
		public void updateUI(UIInfo uiInfo)
		{
            // Any other info type is ignored, so showUI still activates the panel with its
            // previous contents.
            if(!(uiInfo is LeaderboardInfo)) {
                return;
            }
			LeaderboardInfo info = (LeaderboardInfo) uiInfo;
			userProfile.updateUI(info.profileInfo);
			worlRank.updateUI(info.worldInfo);
		}

		// Shows the UI.
		public void showUI(UIInfo uiInfo)
		{
			updateUI (uiInfo);
			gameObject.SetActive (true);
			// The last sibling is drawn on top of the other children of the same parent.
			transform.SetAsLastSibling ();
		}

		// Hide the UI
		public void hideUI(UIInfo uiInfo)
		{
            gameObject.SetActive(false);
		}

        // Id of the leaderboard manager.
        public string Id
        {
            get { return ID; }
        }

        #region UI Action methods 

        // Handles visit casino button click.
        public void handleVisitCasino()
        {
			if(uiRoot != null) {
				uiRoot.invokeEventListener(new LeaderboardEvent(LeaderboardEvent.VISIT_CASINO_EVENT));
			} else {
				Debug.LogWarning("UI root is not found @Leaderboard");
			}
        } // end of hanlde Visit Casino button

		// Handle last week result.
		public void handleLastWeekResult()
		{
			if(uiRoot != null) {
				uiRoot.invokeEventListener(new LeaderboardEvent(LeaderboardEvent.LAST_WEEK_RESULT_EVENT));
			} else {
				Debug.LogWarning("UI root is not found @Leaderboard");
			}
		} // end of handleLastWeekResult()

		// User profile click handles 

		public void handleProfileClick(string playerId)
		{
			if(uiRoot != null) {
				uiRoot.invokeEventListener (new LeaderboardEvent (LeaderboardEvent.PLAYER_PROFILE_CLICK_EVENT, playerId));
			} else {
				Debug.LogWarning ("UI root is not found @Leaderboard");
			}
		} // end of handleProfileClick()

		public void onClickBackBTn()
		{
			// Assumes Awake found a UIRoot ancestor.
			uiRoot.invokeEventListener(new LeaderboardEvent(LeaderboardEvent.BACK_BTN_CLICK_EVENT));
		}
        #endregion
    }
}
