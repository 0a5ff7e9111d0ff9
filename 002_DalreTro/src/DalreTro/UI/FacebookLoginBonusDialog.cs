/*
 * Bonus notice dialog with the same show and hide pattern: it raises its background when enabled
 * and moves itself to the front in showUI. On close it sends a FacebookLoginBonusEvent with CLOSE
 * to the parent UIRoot before hiding. FacebookLoginBonusInfo carries no data; its Id only routes
 * show or hide requests to this dialog.
 */
using UnityEngine;

namespace DalreTro.UI
{
	public class FacebookLoginBonusDialog : MonoBehaviour, DialogComponent
	{
		public const string ID = "facebook bonus";
		public const string CLOSE = "close";

		UIRoot uiRoot;
		public GameObject background;
		void Awake ()
		{
			// Cached once here; OnClickClose depends on an ancestor UIRoot being found.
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
			gameObject.transform.SetAsLastSibling ();
		}
		
		public void hideUI (UIInfo uiInfo)
		{
			gameObject.SetActive (false);
			// This turns the background off even when the dialog was already inactive, in which
			// case OnDisable would not run.
			background.gameObject.SetActive (false);
		}
		
		public bool IsVisible {
			
			get {
				
				return gameObject.activeInHierarchy;
			}
		}
		
		#endregion
		
		#region DialogComponent implementation
		
		public string Id {
			
			get {
				
				return ID;
			}
			
		}
		#endregion
		
		public void OnClickClose ()
		{
			uiRoot.invokeEventListener (new FacebookLoginBonusEvent (CLOSE));
			gameObject.SetActive (false);
		}

	}
	
	public struct FacebookLoginBonusEvent : UIEvent
	{
		string whichBtn;
		
		public FacebookLoginBonusEvent (string whichBtn)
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
	
	public struct FacebookLoginBonusInfo : UIInfo
	{
	
		#region UIInfo implementation
		
		public string Id {
			
			get {
				
				return FacebookLoginBonusDialog.ID;
			}
			
		}
		#endregion
	}
}
