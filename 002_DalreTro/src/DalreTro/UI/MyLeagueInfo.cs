namespace DalreTro.UI {
	public struct MyLeagueInfo : UIInfo {
		public RankTabInfo playerInfo;
		public RankTabInfo[] infoArray;
		public string extraMessage;

		// Constructor for creation with out outherwise back compatibility is not there
		public MyLeagueInfo(RankTabInfo playerInfo, RankTabInfo[] infoArray, string extraMessage) {
			this.playerInfo = playerInfo;
			this.infoArray = infoArray;
			this.extraMessage = extraMessage;
		}

		/// <summary>
		/// extraMessage becomes empty, so MyLeagueRank replaces any earlier message with blank
		/// text. A null infoArray shows no rows.
		/// </summary>
		public MyLeagueInfo(RankTabInfo playerInfo, RankTabInfo[] infoArray) {
			this.playerInfo = playerInfo;
			this.infoArray = infoArray;
			extraMessage = string.Empty;
		}
        // Id of the leaderboard info.
        public string Id
        {
            get { return MyLeagueRank.ID; }
        }
    }
}
