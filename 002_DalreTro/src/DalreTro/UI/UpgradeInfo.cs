/*
 * An info carrying the link the upgrade popup opens; its Id routes it to UpgradePopup.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct UpgradeInfo : UIInfo
    {
        public string link;

        public UpgradeInfo(string link)
        {
            this.link = link;
        }
        public string Id
        {
            get { return UpgradePopup.ID; }
        }
    }
}
