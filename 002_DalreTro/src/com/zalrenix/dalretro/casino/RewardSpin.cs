/*
 * Keeps the reward spin table as a static, process-wide array of ID, amount and description
 * entries; it stays null until something assigns it.
 */
namespace com.zalrenix.dalretro.casino
{
	public static class RewardSpin
	{
		public struct RewardSpinInfo {
			public int rewardID;
			public int rewardAmount;
			public string rewardDescription;

			public RewardSpinInfo (int rewardID, int rewardAmount, string rewardDesc) {
				this.rewardID = rewardID;
				this.rewardAmount = rewardAmount;
				this.rewardDescription = rewardDesc;
			}
		}

		public static RewardSpinInfo[] rewardSpinInfos;
	}
}
