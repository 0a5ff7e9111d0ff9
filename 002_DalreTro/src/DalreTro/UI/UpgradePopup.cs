/*
 * An upgrade popup. showUI stores the link from an UpgradeInfo and brings the popup to the front,
 * and onClickInstallNow reports an UpgradeEvent and opens that link.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public class UpgradePopup : MonoBehaviour, UIComponent
    {

		public const string ID = "upgrade popup";
        UIRoot uiRoot;
        string link;

        void Awake()
        {
            uiRoot = (UIRoot)GetComponentInParent(typeof(UIRoot));
        }
        /// <summary>
        /// Any other info type leaves the last stored link in place.
        /// </summary>
        public void updateUI(UIInfo uiInfo)
        {
            if (uiInfo is UpgradeInfo)
            {
                link = ((UpgradeInfo)uiInfo).link;
            }
        }

        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            this.gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public void hideUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(false);
        }

        public string Id
        {
            get { return UpgradePopup.ID; }
        }

        /// <summary>
        /// The event is sent before the link is opened. link stays null until an UpgradeInfo has
        /// been applied.
        /// </summary>
        public void onClickInstallNow()
        {
            uiRoot.invokeEventListener(new UpgradeEvent());
            Application.OpenURL(link);
        }

    }
}
