/*
 * Holds inspector references to the background and the three dialogs that HudDialogManager shows
 * and hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
    public class HudDialogZone : MonoBehaviour
    {
        public Image background;
        public RectTransform chatDialog;
        public RectTransform helpDialog;
        public RectTransform exitDialog;
    }
}
