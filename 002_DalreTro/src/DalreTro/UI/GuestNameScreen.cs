/*
 * Asks a guest for a name. showUI brings the screen to the front, and handleDoneEvent sends the
 * typed name to the UIRoot as a GuestNameEvent.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GuestNameScreen : MonoBehaviour, UIComponent
    {
		public const string ID = "guest_name_dialog";
        public InputField inputField;

        UIRoot uiRoot;

        void Awake()
        {
            uiRoot = (UIRoot)GetComponentInParent(typeof(UIRoot));
        }

        /// <summary>
        /// There is no data to apply, so the input field keeps its contents.
        /// </summary>
        public void updateUI(UIInfo uiInfo)
        {

        }

        public void showUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
        }

        public void hideUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(false);
        }

        public string Id
        {
            get { return ID; }
        }

        /// <summary>
        /// Nothing happens without a UIRoot parent. An empty field is replaced by "Guest" in the
        /// field itself, so the event and the screen show the same name.
        /// </summary>
        public void handleDoneEvent()
        {
            if (uiRoot != null)
            {
                inputField.text = string.IsNullOrEmpty(inputField.text) ? "Guest" : inputField.text;
                uiRoot.invokeEventListener(new GuestNameEvent(inputField.text));
            }
        }
    }
}
