/*
 * Dialog pointing the player to a store page. Enabling raises its background and showUI brings it
 * to the front. Close hides it without sending any event, and the store button opens the page
 * before hiding.
 */
using UnityEngine;
using DalreTro.UI;

public class FacingIssuesDialog : MonoBehaviour
{
	public const string ID = "facing issues";
	public const string CLOSE = "close";
	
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
		updateUI (uiInfo);
		gameObject.SetActive (true);
		gameObject.transform.SetAsLastSibling ();
	}
	
	public void hideUI (UIInfo uiInfo)
	{
		gameObject.SetActive (false);
		background.gameObject.SetActive (false);
	}
	
	public bool IsVisible {
		
		get {
			
			return gameObject.activeInHierarchy;
		}
	}
	

	
	#region DialogComponent implementation
	
	public string Id {
		
		get {
			
			return ID;
		}
		
	}
	#endregion
	
	public void OnClickClose ()
	{
		gameObject.SetActive (false);
	}
	
	public void OnClickGetItOnGooglePlay()
	{
		// OpenURL hands the link to the platform and returns, and the dialog then hides.
		Application.OpenURL ("https://play.google.com/store?hl=en");
		gameObject.SetActive (false);
	}
	#endregion


	
}
