/*
 * Data for RejoinDialog: minimum stake, level, bankroll and countdown seconds. The constructor
 * always sets type to Interactable, and Id routes the info to that dialog.
 */
using UnityEngine;

namespace DalreTro.UI
{
	public struct RejoinDialogInfo : UIInfo
	{
		public DialogType type;
		public long stakesMin;
		public int level;
		public double bankroll;
		public int timer;

		public RejoinDialogInfo (long stakesMin, int level, double bankroll, int timer)
		{
			this.stakesMin = stakesMin;
			this.type = DialogType.Interactable;
			this.level = level;
			this.bankroll = bankroll;
			this.timer = timer;
		}
		
		
		#region UIInfo implementation
		
		
		public string Id {
			get {
				return RejoinDialog.ID;
			}
		}

		#endregion

		/// <summary>
		/// Default value with zero stake, level, bankroll and timer, and DialogType's zero value.
		/// </summary>
		public static RejoinDialogInfo NULL {
			get {
				return default(RejoinDialogInfo);
			}
		}
	}
}
