/*
 * Holds the data for UserProfile: the avatar sprite, the name, the level text, the chip count and
 * the VIP flag.
 */
namespace DalreTro.UI
{
    using System;
    using UnityEngine;

    public struct UserProfileInfo : UIInfo
    {
        public Sprite dp;
        public String name;
        public String level;
        public long   chips;
        public bool   isVip;
        public UserProfileInfo(Sprite dp, string name, string level, long chips, bool isVip)
        {
            this.dp = dp;
            this.name = name;
            this.level = level;
            this.chips = chips;
            this.isVip = isVip;
        }

        /// <summary>
        /// A shorter constructor for non-VIP players; isVip is set to false.
        /// </summary>
        public UserProfileInfo(Sprite dp, string name, string level, long chips)
        {
            this.dp = dp;
            this.name = name;
            this.level = level;
            this.chips = chips;
            this.isVip = false;
        }

        #region UIInfo Members

        /// <summary>
        /// Because the Id is empty, UIManager.updateUI and showUI would only log this info as
        /// unknown; pass it to UserProfile directly.
        /// </summary>
        public string Id
        {
            get { return String.Empty; }
        }

        #endregion
    }
}
