/*
 * Opens and closes the chat, exit and help dialogs that the HudDialogZone on the same object
 * references. Each show method moves its dialog to the top of its siblings, sets it active or
 * inactive and updates a count of open dialogs. That count, dialogCount, is the only state they
 * share, and it decides when the shared background is shown.
 */
using UnityEngine;

namespace DalreTro.UI
{
    [RequireComponent(typeof(HudDialogZone))]
    public class HudDialogManager : MonoBehaviour
    {
        internal HudManager hudManager;
        internal HudDialogZone dialogZone;
        private int dialogCount = 0;

        void Start()
        {
            hudManager = GetComponentInParent<HudManager>();
            dialogZone = GetComponent<HudDialogZone>();
        }


        public void showDialog(HudDialogType type, bool show)
        {
            switch (type)
            {
                case HudDialogType.CHAT_DIALOG:
                    showChatDialog(show);
                    break;

                case HudDialogType.EXIT_DIALOG:
                    showExitDialog(show);
                    break;

                case HudDialogType.HELP_DIALOG:
                    showHelpDialog(show);
                    break;
            }
        }


        public void showChatDialog(bool show)
        {
            dialogZone.chatDialog.SetAsLastSibling();
            dialogZone.chatDialog.gameObject.SetActive(show);
            toggleBgState(show);
        }

        public void showExitDialog(bool show)
        {
            dialogZone.exitDialog.SetAsLastSibling();
            dialogZone.exitDialog.gameObject.SetActive(show);
            toggleBgState(show);
        }

        public void showHelpDialog(bool show)
        {
            dialogZone.helpDialog.SetAsLastSibling();
            dialogZone.helpDialog.gameObject.SetActive(show);
            toggleBgState(show);
        }

        public void toggleBgState(bool show)
        {
            // Showing adds one and turns the background on; hiding subtracts one and turns it off
            // only at zero, clamping the count there. Example: opening chat and then help gives 2;
            // closing chat leaves 1, so the background stays.
            if (show && ++dialogCount > 0)
            {
                dialogZone.background.gameObject.SetActive(true);
            }
            else if (--dialogCount <= 0)
            {
                dialogCount = 0;
                dialogZone.background.gameObject.SetActive(false);
            }
        }
    }
}
