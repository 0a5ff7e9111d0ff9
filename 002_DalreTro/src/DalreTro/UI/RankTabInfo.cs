/*
 * Holds data for one leaderboard row, built either from a picture URL or from a ready sprite.
 * SetImageFetcher stores a fetcher and immediately looks the picture up through getSprite. Because
 * this is a struct, dp is filled only in the copy the method is called on.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DalreTro.UI {
	public struct RankTabInfo : UIInfo {
		public string playerId;
		// User profile image url
		public string imageURL;
        // User profile image.
        public Sprite dp;
        // Rank of the player.
        public int rank;
		public string name;
		public string level;
		public double chips;

		// Image fetcher.
		public FetchImages imageFetcher;

		// Constructor 
		public RankTabInfo(string playerId, string imageURL, int rank, string name, string level, double chips) {
			this.playerId = playerId;
			this.imageURL = imageURL;
			this.rank = rank;
			this.name = name;
			this.level = level;
			this.chips = chips;
			this.dp = null;
			this.imageFetcher = null;
		}

        // Constructor 
        public RankTabInfo(string playerId, Sprite dp, int rank, string name, string level, double chips) {
            this.playerId = playerId;
            this.imageURL = string.Empty;
            this.rank = rank;
            this.name = name;
            this.level = level;
            this.chips = chips;
            this.dp = dp;
			this.imageFetcher = null;
        }

		// User Id
		public string Id {
			get {
				return playerId;
			}
		}
		
		// onFetched: called when a picture that is not cached yet has been fetched.
		public void SetImageFetcher(FetchImages imageFetcher, UnityAction onFetched)
		{
			this.imageFetcher = imageFetcher;
			getSprite(onFetched);
		}
		
		public void getSprite(UnityAction onFetched)
		{
			// getSprite needs imageFetcher to be set first. A cache hit keyed by playerId fills dp
			// now; a miss leaves dp unchanged and hands onFetched to the fetcher, so callers
			// re-read dp from that callback.
			if(imageFetcher.imgCache.ContainsKey(this.playerId)) {
				dp = imageFetcher.imgCache[this.playerId];
			} else {
				imageFetcher.FetchImage(playerId,imageURL,onFetched);
			}
		}

    }
}
