/*
 * Shows a player's profile (avatar, name, level, formatted chip count and a VIP badge), filled
 * from a UserProfileInfo.
 */
namespace DalreTro.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class UserProfile : MonoBehaviour, UIComponent
    {
        public RectTransform vipBag;
        public Image dp;
        public Text nameText;
        public Text leveltext;
        public Text chipsText;

        #region UIComponent Members

        /// <summary>
        /// Because the Id is empty, UIManager's registration skips this component, so callers must
        /// reach it directly.
        /// </summary>
        public string Id
        {
            get { return String.Empty; }
        }

        void Awake()
        {
            
        }
        /// <summary>
        /// Any other info type is ignored. overrideSprite changes the displayed sprite without
        /// replacing Image.sprite, and the chip count passes through MoneyFormat.toMillionFormat.
        /// </summary>
        public void updateUI(UIInfo uiInfo)
        {
            if (!(uiInfo is UserProfileInfo))
                return;

            UserProfileInfo info = (UserProfileInfo)uiInfo;
            vipBag.gameObject.SetActive(info.isVip);
            dp.overrideSprite = info.dp;
            nameText.text = info.name;
            leveltext.text = info.level;
            chipsText.text = MoneyFormat.toMillionFormat(info.chips);
        }

        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            this.gameObject.SetActive(true);
        }

        public void hideUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(false);
        }

        #endregion
    }
}
