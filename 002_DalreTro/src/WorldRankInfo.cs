/*
 * Holds data for the world ranking: the current player's row plus all listed rows, reported under
 * WorldRank's id.
 */
using DalreTro.UI;

public struct WorldRankInfo : UIInfo {
	public RankTabInfo playerInfo;
	public RankTabInfo[] infoArray;

	public WorldRankInfo(RankTabInfo playerInfo, RankTabInfo[] infoArray) {
		this.playerInfo = playerInfo;
		this.infoArray = infoArray;
	}

    // Id of the world rank.
    public string Id
    {
        get { return WorldRank.ID; }
    }

}
