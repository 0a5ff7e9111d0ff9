/*
 * Modal invite dialog with close and invite buttons. Each button sends a FacebookDialogEvent
 * carrying its constant to the parent UIRoot and then hides the dialog. Enabling raises a
 * background and disabling hides it, and showUI brings the dialog to the front. updateUI is empty,
 * so info passed in only opens or closes the dialog.
 */
using UnityEngine;

namespace DalreTro.UI
{
	public class FacebookInviteDialog : MonoBehaviour, DialogComponent
	{
		public const string ID = "facebook invite";

		public const string CLOSE = "close";
		public const string INVITE = "invite";
		UIRoot uiRoot;
		public GameObject background;
		void Awake ()
		{
			uiRoot = GetComponentInParent<UIRoot> ();
		}

		void OnEnable ()
		{
			background.gameObject.SetActive (true);
			background.transform.SetAsFirstSibling ();
		}

		void OnDisable ()
		{
			background.gameObject.SetActive (false);
		}

		#region UIComponent implementation
		
		public void updateUI (UIInfo uiInfo)
		{
		
		}
		
		public void showUI (UIInfo uiInfo)
		{
			gameObject.SetActive (true);
			// The last sibling draws on top of its siblings.
			gameObject.transform.SetAsLastSibling ();
		}
		
		public void hideUI (UIInfo uiInfo)
		{
			gameObject.SetActive (false);

		}

		public bool IsVisible {
			
			get {
				
				return gameObject.activeInHierarchy;
			}
		}

		#endregion
		
		#region DialogComponent implementation
		
		
		public void OnClickClose ()
		{
			uiRoot.invokeEventListener (new FacebookDialogEvent (CLOSE));
			gameObject.SetActive (false);
		}
		public void OnClickInvite ()
		{
			uiRoot.invokeEventListener (new FacebookDialogEvent (INVITE));
			gameObject.SetActive (false);
		}

		public string Id {
			
			get {
				
				return ID;
			}
			
		}
		#endregion
		
		
	}



	/// <summary>
	/// Id is the button name passed in: CLOSE or INVITE.
	/// </summary>
	public struct FacebookDialogEvent : UIEvent
	{
		string whichBtn;
		
		public FacebookDialogEvent (string whichBtn)
		{
			this.whichBtn = whichBtn;
		}
		
		#region UIEvent implementation
		
		public string Id {
			get {
				return whichBtn;
			}
		}
		
		#endregion
	}
}
