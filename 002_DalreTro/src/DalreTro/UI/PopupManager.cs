/*
 * Toast-style popup that shows a message with an optional picture and hides itself after SHOW_TIME
 * seconds.
 */
namespace DalreTro.UI
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class PopupManager : MonoBehaviour
    {
        public Text messageText;
        public Image dp;
        private const float SHOW_TIME = 4f;

        public void showUI(PopupInfo info)
        {
            messageText.text = info.message;
            // The picture object is shown only when the info has a sprite.
            dp.gameObject.SetActive(info.dp != null);
            dp.overrideSprite = info.dp;
            gameObject.SetActive(true);
            // The timer is stopped by name before restarting, so a new popup arriving within four
            // seconds gets a full four seconds.
            StopCoroutine("hideLater");
            StartCoroutine("hideLater");
        }

        IEnumerator hideLater()
        {
            yield return new WaitForSeconds(SHOW_TIME);
            // Deactivating the object also ends any coroutine still running on it.
            gameObject.SetActive(false);
        }
    }

    public struct PopupInfo : UIInfo
    {
        public string message;
        public Sprite dp;

        /// <summary>
        /// A message-only popup leaves dp null, which hides the picture.
        /// </summary>
        public PopupInfo(string message)
        {
            this.message = message;
            dp = null;
        }

        public string Id
        {
            get { return string.Empty; }
        }
    }
}
