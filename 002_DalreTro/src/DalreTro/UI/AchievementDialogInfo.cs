/*
 * Carries collectable names, collectable values and milestone focus flags to AchievementDialog;
 * its Id always routes it to that dialog.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public struct AchievementDialogInfo : UIInfo
    {
        public string[] collectablesName;
        public int[] collectablesValue;

        public IDictionary<string, bool> milestonevalues;

        /// <summary>
        /// The names array and the values array are paired by index.
        /// </summary>
        public AchievementDialogInfo(string[] collectablesName, int[] collectablesMinValue, IDictionary<string, bool> milestoneValue)
        {
            this.collectablesName = collectablesName;
            this.collectablesValue = collectablesMinValue;
            this.milestonevalues = milestoneValue;
        }

		#region UIInfo Members
		public string Id {
			get { return (AchievementDialog.ID); }
		}
		#endregion

        /// <summary>
        /// Returns the default instance, in which every field is null; only its Id is usable.
        /// </summary>
        public static UIInfo NULL {
            get { return new AchievementDialogInfo(); }
        } 

    }
}
