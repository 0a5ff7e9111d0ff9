/*
 * Shown when the player lacks chips. The close, free-chips and buy buttons each send an
 * InsufficientChipsEvent with their constant to the parent UIRoot. Close also hides the dialog,
 * while get-free and buy leave it open. Enabling raises the background, and showUI brings the
 * dialog to the front.
 */
using UnityEngine;
using DalreTro.UI;

public class InsufficientChipsDialog : MonoBehaviour, DialogComponent
{
	public const string ID = "insufficient chips";
	public const string CLOSE = "close";
	public const string GET_FREE = "get free";
	public const string BUY = "buy";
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
		uiRoot.invokeEventListener (new InsufficientChipsEvent (CLOSE));
		gameObject.SetActive (false);
	}

	public void OnClickGetFree ()
	{
		// Does not hide the dialog.
		uiRoot.invokeEventListener (new InsufficientChipsEvent (GET_FREE));
	}

	public void OnClickBuy ()
	{
		uiRoot.invokeEventListener (new InsufficientChipsEvent (BUY));
	}

}
