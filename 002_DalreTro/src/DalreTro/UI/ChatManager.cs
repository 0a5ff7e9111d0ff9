/*
 * Fills a chat panel with one button per canned message and sends chat text out as events; a
 * button click and the typed-text send path both close the chat dialog through HudDialogManager
 * and pass a ChatActionEvent to UIRoot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
    public class ChatManager : MonoBehaviour
    {
        /// <summary>
        /// Must be zero or more, since it becomes the Substring length for every message.
        /// </summary>
        public int maxMessageLength;
        public RectTransform messagePrefab;
        public RectTransform contentPanel;
        public InputField chatInputField;

        private UIRoot uiRoot;
        private HudManager hudManager;
        private HudDialogManager dialogManager;

        void Start()
        {
            // Both lookups search this object and its parents, so the panel must sit under a
            // HudDialogManager and a UIRoot for clicks to work.
            dialogManager = GetComponentInParent<HudDialogManager>();
            uiRoot = GetComponentInParent<UIRoot>();

            update("Should have folded",
                    "Why did i fold ??",
                    "hahaha !!",
                    "You bluffed !!",
                    "Nice hand",
                    "Nice move",
                    "Damn !! low chips",
                    "Afraid to gamble ??",
                    "Bad move",
                    "Are you kidding..??",
                    "Yayyy!!!",
                    "Thanks !!");
        }


        public void update(params string[] messages)
        {
            int l = 0;
            int i = 0;
            foreach (string message in messages)
            {
                RectTransform r = Instantiate(messagePrefab);
                r.SetParent(contentPanel, false);
                r.name = "message_" + i++;

                // Example: with maxMessageLength 10, "Are you kidding..??" (19 characters) is
                // shown as "Are you ki".
                l = (message.Length > maxMessageLength) ? maxMessageLength : message.Length;
                Text textMessage = r.GetComponentInChildren<Text>();
                textMessage.text = message.Substring(0, l);
                // The listener captures this iteration's Text, so a click sends the text the
                // button displays, which is already shortened.
                r.GetComponent<Button>().onClick.AddListener(() => {
                    dialogManager.showChatDialog(false);
                    uiRoot.invokeEventListener(new ChatActionEvent(textMessage.text));
                    });
            }
        }
        public void onSendChat()
        {
            dialogManager.showChatDialog(false);
            uiRoot.invokeEventListener(new ChatActionEvent(chatInputField.text));
        }
    }
}
