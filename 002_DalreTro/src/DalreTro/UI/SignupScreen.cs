/*
 * Runs a two-step sign-up screen. showUI opens the signUp panel, and handleGuestSignIn swaps it
 * for avatarSelection. The login and avatar handlers report the choice as a SignUpEvent through
 * the UIRoot found in Awake. When no UIRoot was found, the handlers only log a message.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public class SignupScreen : MonoBehaviour, UIComponent
    {
		public const string ID = "sign_up_screen";

        public RectTransform signUp;
        public RectTransform avatarSelection;

        UIRoot uiRoot;
        
        void Awake()
        {
            uiRoot = (UIRoot) GetComponentInParent(typeof(UIRoot));
        }

        public void updateUI(UIInfo uiInfo)
        {
        
        }

        /// <summary>
        /// Every show resets to the first panel, so an earlier guest step is not kept. Moving to
        /// last sibling puts the screen on top.
        /// </summary>
        public void showUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(true);
            signUp.gameObject.SetActive(true);
            avatarSelection.gameObject.SetActive(false);
            transform.SetAsLastSibling();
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
	    /// This step stays local: no event is sent until an avatar is chosen.
	    /// </summary>
	    public void handleGuestSignIn()
	    {
	        signUp.gameObject.SetActive(false);
            avatarSelection.gameObject.SetActive(true);
	    }

	    /// <summary>
	    /// Reports the Facebook choice at once, without going through the avatar step.
	    /// </summary>
	    public void handleFBLogin()
	    {
            if (uiRoot != null)
                uiRoot.invokeEventListener(new SignUpEvent(SignUpEvent.FB_SELECTION_EVENT));
            else
                Debug.Log("Listener not found.");
	    }

	    /// <summary>
	    /// The male and female handlers differ only in the constant they send.
	    /// </summary>
	    public void handleMaleSelection()
	    {
	        if (uiRoot != null)
                uiRoot.invokeEventListener(new SignUpEvent(SignUpEvent.MALE_SELECTION_EVENT));
	        else
	            Debug.Log("Listener not found.");
	    }

	    public void handleFemaleSelection()
	    {
	        if (uiRoot != null)
	            uiRoot.invokeEventListener(new SignUpEvent(SignUpEvent.FEMALE_SELECTION_EVENT));
	        else
	            Debug.Log("Listener not found.");
	    }
    }
}
