/*
 * Event sent by RejoinDialog. Id is PLAY or QUIT, and buyinAmount is the chosen buy-in, which is 0
 * for QUIT.
 */
using UnityEngine;
using DalreTro.UI;

namespace DalreTro.UI
{
	public struct RejoinEvent : UIEvent
	{
		string whichBtn;
		private long mBuyinAmount;

		public RejoinEvent (long mBuyinAmount, string whichBtn)
		{
			this.whichBtn = whichBtn;
			this.mBuyinAmount = mBuyinAmount;
		}
		
		#region UIEvent implementation
		
		public string Id {
			get {
				return whichBtn;
			}
		
		}

		/// <summary>
		/// Read-only; it is set only through the constructor.
		/// </summary>
		public long buyinAmount {
			get {
				return mBuyinAmount;
			}
		}
		
		#endregion
	}
}
