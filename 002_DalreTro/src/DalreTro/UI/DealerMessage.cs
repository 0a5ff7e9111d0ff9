/*
 * Slides a dealer banner in from the right, holds it, then slides it out to the left, using a
 * state machine that runs each frame. showUI sets the text, resets the banner to its start
 * position and enters START; Update then steps through START, STAY and END to NONE, where the
 * object deactivates itself. DealerMessageInfo carries the text, and its Id matches this
 * component's Id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
    public class DealerMessage : MonoBehaviour, UIComponent
    {
        public const string ID = "delaer_message";
        public enum AnimState { NONE, START, STAY, END };

        [Range(0.1f, 1f)]
        public float animationSpeed = 0.5f;
        public float maxStayTime;
        private float remainingTime;

        /// <summary>
        /// Multiplied by animationSpeed to give the Lerp fraction per second: at 0.5 the fraction
        /// is 50 × deltaTime, so at 60 fps each frame covers about 83% of the remaining distance.
        /// </summary>
        private float maxSpeed = 100;
        public RectTransform container;
        private RectTransform rectTrans;
        public Text dealerMsg;

        private AnimState state;
        private Vector2 startPos, stayPos, endPos;

        void Awake()
        {
            rectTrans = GetComponent<RectTransform>();
        }

        void Start()
        {
            // Example: an 800-wide container with pivot x 0.5 and a 200-wide banner gives 600, so
            // the banner starts at x 600 and exits toward x -600.
            float startPosOffset = container.rect.width * container.pivot.x + rectTrans.rect.width;
            startPos = new Vector2(startPosOffset, rectTrans.anchoredPosition.y);
            stayPos = Vector2.zero;
            endPos = new Vector2(-startPosOffset, rectTrans.anchoredPosition.y);
            rectTrans.anchoredPosition = startPos;
            state = AnimState.NONE;
            remainingTime = maxStayTime;
        }


        void Update()
        {
            switch (state)
            {
                case AnimState.NONE:
                    // Deactivating stops further Update calls, so the banner stays hidden until
                    // showUI activates it again.
                    gameObject.SetActive(false);
                    break;

                case AnimState.START:
                    if(rectTrans.anchoredPosition.x > stayPos.x)
                    {
                            float f = (animationSpeed * maxSpeed) * Time.deltaTime;
                            rectTrans.anchoredPosition = Vector2.Lerp(rectTrans.anchoredPosition, stayPos, f);
                        // Lerp only approaches its target, so once x is below this frame's
                        // deltaTime the banner snaps to stayPos, and the next frame enters STAY.
                        if (rectTrans.anchoredPosition.x < Time.deltaTime)
                            rectTrans.anchoredPosition = stayPos;
                    }
                    else
                    {
                        remainingTime = maxStayTime;
                        state = AnimState.STAY;
                    }
                    break;

                case AnimState.STAY:
                    if (remainingTime > 0)
                        remainingTime -= Time.deltaTime;
                    else
                    {
                        state = AnimState.END;
                    }
                    break;

                case AnimState.END:
                    if (rectTrans.anchoredPosition.x > endPos.x)
                    {
                        float f = (animationSpeed * maxSpeed) * Time.deltaTime;
                        rectTrans.anchoredPosition = Vector2.Lerp(rectTrans.anchoredPosition, endPos, f);
                        // Same snap as in START, measured against endPos, so the END state can
                        // finish.
                        if (rectTrans.anchoredPosition.x - endPos.x < Time.deltaTime)
                            rectTrans.anchoredPosition = endPos;
                    }
                    else
                        state = AnimState.NONE;
                    break;
            }
        }


        /// <summary>
        /// Casts without a type check, so any other UIInfo throws InvalidCastException here; showUI
        /// checks the type first.
        /// </summary>
        public void updateUI(UIInfo uiInfo)
        {
            rectTrans.anchoredPosition = startPos;
            dealerMsg.text = ((DealerMessageInfo)uiInfo).Message;
            state = AnimState.START;
        }

        public void showUI(UIInfo uiInfo)
        {
            if (!(uiInfo is DealerMessageInfo))
                return;

            updateUI(uiInfo);
            gameObject.SetActive(true);
        }

        public void hideUI(UIInfo uiInfo)
        {
            dealerMsg.text = string.Empty;
            // The next Update then deactivates the object; the banner stays where it is until the
            // next show resets it.
            state = AnimState.NONE;
        }

        public string Id
        {
            get { return ID; }
        }
    }


    public struct DealerMessageInfo : UIInfo
    {
        string mMessage;

        public DealerMessageInfo(string message)
        {
            mMessage = message;
        }

        public string Id
        {
            get
            {
                return DealerMessage.ID;
            }
        }

        public string Message
        {
            get
            {
                return mMessage;
            }
        }
    }
}
