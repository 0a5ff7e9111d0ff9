using UnityEngine;

namespace DalreTro.UI {
	/*
	 * Leaderboard manager is responsible compotitors ranks information and user profile information. 
	 * Hold the reference of user profile UI and World rank UI and forward UIinfo to apporiate UI controler.  
	 */
	public class MainScreenLeaderboardManager : MonoBehaviour {

        // Holds user profile UI
        public UserProfile userProfile;

        // Holds world rank UI
        public WorldRank worlRank;

        // Root object.
        private UIRoot uiRoot;

        // Information array to holds the world rank information.
        private RankTabInfo[] arr;

        /// <summary>
        /// Resolved once. With no UIRoot ancestor, every handler except onClickBackBTn only logs a
        /// warning.
        /// </summary>
        private void Awake()
        {
			uiRoot = GetComponentInParent<UIRoot>();
        }

        private void OnEnable()
        {
            if(uiRoot != null) {
				// Sent on every activation. The id equals LeaderboardEvent's, so listeners tell
				// the two screens apart by event type.
				uiRoot.invokeEventListener(new MainScreenLeaderboardEvent(MainScreenLeaderboardEvent.ON_LEADERBOARD_ACTIVE));
			}
        }

        // Update the UI 
		public void updateUI(UIInfo uiInfo)
		{
            // Other info types, including LeaderboardInfo, are ignored, so showUI still activates
            // the panel with its old contents.
            if(!(uiInfo is MainScreenLeaderboardInfo)) {
                return;
            }
			MainScreenLeaderboardInfo info = (MainScreenLeaderboardInfo) uiInfo;
			userProfile.updateUI(info.profileInfo);
			worlRank.updateUI(info.worldInfo);
		}

		// Shows the UI.
		public void showUI(UIInfo uiInfo)
		{
			updateUI (uiInfo);
			gameObject.SetActive (true);
			// Draws the panel above its siblings.
			transform.SetAsLastSibling ();
		}

		// Hide the UI
		public void hideUI(UIInfo uiInfo)
		{
            gameObject.SetActive(false);
		}

        #region UI Action methods 

        // Handles visit casino button click.
        public void handleVisitCasino()
        {
			if(uiRoot != null) {
				uiRoot.invokeEventListener(new MainScreenLeaderboardEvent(MainScreenLeaderboardEvent.VISIT_CASINO_EVENT));
			} else {
				Debug.LogWarning("UI root is not found @Leaderboard");
			}
        } // end of hanlde Visit Casino button

		// Handle last week result.
		public void handleLastWeekResult()
		{
			if(uiRoot != null) {
				uiRoot.invokeEventListener(new MainScreenLeaderboardEvent(MainScreenLeaderboardEvent.LAST_WEEK_RESULT_EVENT));
			} else {
				Debug.LogWarning("UI root is not found @Leaderboard");
			}
		} // end of handleLastWeekResult()

		// User profile click handles 

		public void handleProfileClick(string playerId)
		{
			if(uiRoot != null) {
				uiRoot.invokeEventListener (new MainScreenLeaderboardEvent (MainScreenLeaderboardEvent.PLAYER_PROFILE_CLICK_EVENT, playerId));
			} else {
				Debug.LogWarning ("UI root is not found @Leaderboard");
			}
		} // end of handleProfileClick()

		public void onClickBackBTn()
		{
			// Assumes Awake found a UIRoot ancestor.
			uiRoot.invokeEventListener(new MainScreenLeaderboardEvent(MainScreenLeaderboardEvent.BACK_BTN_CLICK_EVENT));
		}
        #endregion
    }
}
