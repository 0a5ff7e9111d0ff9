/*
 * Shows a notification panel that slides down from above, waits, then slides back up, filled from
 * a DropDownInfo with an optional picture, an online marker, a title and a message. showUI fills
 * the widgets, places the panel at its hidden position and enters OPEN; Update then moves it
 * through OPEN, STAY, CLOSE and NONE with MoveTowards. hideUI, the close button and an upward drag
 * only switch the state to CLOSE, so the panel animates out before it deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

namespace DalreTro.UI
{
    public class DropDown : MonoBehaviour, UIComponent
    {
        public const string ID = "drop_down";
        public const string MILESTONE_COMPLETED = "Milestone Completed";
        public const string COLLECTABLE_EARNED = "Collectable Earned";

        [Range(0.1f, 1f)]
        public float toggleSpeed = 0.5f;
        public float stayTime = 3f;

        public UnityEngine.UI.Image displayPic;
        public UnityEngine.UI.Image onlineImage;
        public UnityEngine.UI.Text titleText;
        public UnityEngine.UI.Text messageText;

        public UnityEngine.UI.Button ignoreButton;
        public UnityEngine.UI.Button joinButton;
        public UnityEngine.UI.Button closeButton;

        public UnityEngine.Sprite overrideSprite;

        private DropDownInfo info;

        public enum DropDownState { NONE, OPEN, STAY, CLOSE };
        private DropDownState mState;

        private RectTransform rectTrans;
        private Vector2 openPos, closePos;

        float remainingTime;

        /// <summary>
        /// Scaled by toggleSpeed into units per second: at the default 0.5 the panel moves 1000 per
        /// second, so a 200-high panel travels from y 200 to y 0 in 0.2 seconds.
        /// </summary>
        private float maxToggleSpeed = 2000;



        void Awake()
        {
            rectTrans = GetComponent<RectTransform>();
            // Starting in OPEN with the panel at closePos makes it slide in as soon as it is
            // active, even before any showUI call.
            mState = DropDownState.OPEN;
            openPos = rectTrans.anchoredPosition;
            closePos = openPos;
            closePos.y = rectTrans.rect.height;
            rectTrans.anchoredPosition = closePos;
            remainingTime = stayTime;
        }

        void Update()
        {
            gameObject.SetActive(true);

            switch (mState)
            {
                case DropDownState.NONE:
                    gameObject.SetActive(false);
                    break;

                case DropDownState.OPEN:
                    // Opening is done once y is 0 or below; MoveTowards stops exactly at openPos
                    // rather than passing it.
                    if (rectTrans.anchoredPosition.y > 0)
                    {
                        float animSpeed = toggleSpeed * maxToggleSpeed * Time.deltaTime;
                        rectTrans.anchoredPosition = Vector2.MoveTowards(rectTrans.anchoredPosition, openPos, animSpeed);
                    }
                    else
                    {
                        mState = DropDownState.STAY;
                        remainingTime = stayTime;
                    }
                    break;

                case DropDownState.STAY:
                    // The switch happens only after remainingTime has gone negative, so STAY lasts
                    // just over stayTime seconds.
                    if (remainingTime < 0)
                        mState = DropDownState.CLOSE;
                    else
                        remainingTime -= Time.deltaTime;
                    break;

                case DropDownState.CLOSE:
                    // Closing is done once y reaches the current panel height, the same value
                    // closePos.y was given in Awake.
                    if (rectTrans.anchoredPosition.y < rectTrans.rect.height)
                    {
                        float animSpeed = toggleSpeed * maxToggleSpeed * Time.deltaTime;
                        rectTrans.anchoredPosition = Vector2.MoveTowards(rectTrans.anchoredPosition, closePos, animSpeed);
                    }
                    else
                        mState = DropDownState.NONE;
                    break;
            }
        }

        public void updateUI(UIInfo uiInfo)
        {
            if (!(uiInfo is DropDownInfo))
                return;

            info = (DropDownInfo)uiInfo;

            // Without a sprite both the Image and its GameObject are turned off, so no picture
            // from an earlier notification is left visible.
            displayPic.enabled = (info.sprite != null);

            if(info.sprite != null)
            {
                displayPic.gameObject.SetActive(true);
                displayPic.overrideSprite = info.sprite;
            }
            else
            {
                displayPic.gameObject.SetActive(false);
            }


            onlineImage.enabled = info.isOnline;
            titleText.text = info.title;
            messageText.text = info.message;

            // Private-table notifications show Ignore and Join and hide Close; all others show
            // only Close.
            ignoreButton.gameObject.SetActive(info.isPrivateTable);
            joinButton.gameObject.SetActive(info.isPrivateTable);

            closeButton.gameObject.SetActive(!info.isPrivateTable);
        }

        /// <summary>
        /// updateUI returns early for anything but a DropDownInfo, so showUI(null), as the context
        /// menu calls it, replays the panel with its previous contents.
        /// </summary>
        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            gameObject.SetActive(true);
            rectTrans.anchoredPosition = closePos;
            mState = DropDownState.OPEN;
        }

        public void hideUI(UIInfo uiInfo)
        {
            // Only the state changes; the panel slides up from wherever it is over the next
            // frames.
            mState = DropDownState.CLOSE;
        }

        public void OnClickCloseButton()
        {
            mState = DropDownState.CLOSE;
        }


        [ContextMenu("show")]
        void show()
        {
            showUI(null);
        }

        [ContextMenu("hide")]
        void hide()
        {
            hideUI(null);
        }

        /// <summary>
        /// Takes drag event data: an upward drag that is more vertical than horizontal, such as
        /// delta (3, 12), closes the panel, while sideways or downward drags do nothing.
        /// </summary>
        public void onDrag(BaseEventData e)
        {
            if(e is PointerEventData)
            {
                Vector2 delta = ((PointerEventData)e).delta;

                if (delta.y > 0)
                    if((Mathf.Abs(delta.x) < Mathf.Abs(delta.y)))
                        hideUI(null);
            }
        }

        public string Id
        {
            get { return ID; }
        }

        /// <summary>
        /// The shorter constructors set the left-out fields to false or null, giving a panel with
        /// only Close, no online marker and, without a sprite, no picture.
        /// </summary>
        public struct DropDownInfo : UIInfo
        {
            public Sprite sprite;
            public bool isOnline;
            public bool isPrivateTable;
            public string title;
            public string message;

            public DropDownInfo(Sprite sprite, bool isOnline, bool isPrivateTable, string title, string message)
            {
                this.sprite = sprite;
                this.isOnline = isOnline;
                this.isPrivateTable = isPrivateTable;
                this.title = title;
                this.message = message;
            }

            public DropDownInfo(Sprite sprite, bool isOnline, string title, string message)
            {
                this.sprite = sprite;
                this.isOnline = isOnline;
                this.isPrivateTable = false;
                this.title = title;
                this.message = message;
            }

            public DropDownInfo(Sprite sprite, string title, string message)
            {
                this.isPrivateTable = false;
                this.sprite = sprite;
                this.isOnline = false;
                this.title = title;
                this.message = message;
            }

            public DropDownInfo(string title, string message)
            {
                this.isPrivateTable = false;
                this.isOnline = false;
                this.sprite = null;
                this.title = title;
                this.message = message;
            }

            public string Id
            {
                get
                {
                    return DropDown.ID;
                }
            }
        }
    }
}
