namespace DalreTro.UI {
	// Info object for Leaderboard
	public struct MainScreenLeaderboardInfo : UIInfo {
		// User profile UI information.
		public UserProfileInfo profileInfo;
		// Worldrank UI information.
		public WorldRankInfo worldInfo;
		// Constructor for creation with out outherwise back compatibility is not there
		public MainScreenLeaderboardInfo(WorldRankInfo worldInfo, UserProfileInfo profileInfo) {
			this.worldInfo = worldInfo;
			this.profileInfo = profileInfo;
		}

		/// <summary>
		/// The default worldInfo has a null infoArray, so WorldRank keeps its existing rows.
		/// </summary>
		public MainScreenLeaderboardInfo(UserProfileInfo profileInfo){
			this.profileInfo = profileInfo;
			this.worldInfo = new WorldRankInfo ();
		}

        // Id of the leaderboard info.
        public string Id
        {
            // A literal, not tied to any constant, so a change here must be matched by hand
            // wherever this id is compared.
            get { return "main_screen"; }
        }

    } // end of MainScreenLeaderboardInfo

	// Event object for the main screen leaderboard.
	public struct MainScreenLeaderboardEvent : UIEvent {

		/// <summary>
		/// These values equal those in LeaderboardEvent; only the struct type distinguishes them.
		/// </summary>
		public const string ON_LEADERBOARD_ACTIVE = "ON_LEADERBOARD_ACTIVE";

		public const string VISIT_CASINO_EVENT = "VISIT_CASINO_EVENT";

		public const string LAST_WEEK_RESULT_EVENT = "LAST_WEEK_RESULT_EVENT";

		public const string PLAYER_PROFILE_CLICK_EVENT = "PLAYER_PROFILE_CLICK_EVENT";

		public const string BACK_BTN_CLICK_EVENT = "BACK_BTN_CLICK";

		// id
		private string mId;
		public string playerId;

		public MainScreenLeaderboardEvent(string id)
		{
			mId = id;
			playerId = string.Empty;
		}

		public MainScreenLeaderboardEvent(string mId, string playerId)
		{
			this.mId = mId;
			this.playerId = playerId;
		}

		public string Id
		{
			get { return mId; }
		}
    } // end of MainScreenLeaderboardEvent
}
