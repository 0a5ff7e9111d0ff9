/*
 * Shows a chips amount from a ChipsPurchaseInfo in a modal dialog with a background object, and
 * reports its close button to the parent UIRoot as a ChipsPurchaseEvent. showUI fills the text
 * before activating the dialog, and enabling the dialog raises the background.
 */
using UnityEngine.UI;
using UnityEngine;
using DalreTro.UI;

public class ChipsPurchaseDialog : MonoBehaviour, DialogComponent
{
	public const string ID = "chips purchased";
	public const string CLOSE = "close";

	public Text amount;
	UIRoot uiRoot;
	public GameObject background;

	void Awake ()
	{
		uiRoot = GetComponentInParent<UIRoot> ();
	}

	void OnEnable ()
	{
		background.gameObject.SetActive (true);
		// Unity UI draws earlier siblings first, so the background ends up under its other
		// siblings.
		background.transform.SetAsFirstSibling ();
	}

	void OnDisable ()
	{
		background.gameObject.SetActive (false);
	}

	#region UIComponent implementation

	public void updateUI (UIInfo uiInfo)
	{
		// Other info types are ignored, which leaves the previous amount on screen.
		if (uiInfo is ChipsPurchaseInfo)
			amount.text = ((ChipsPurchaseInfo)uiInfo).chipsAmount;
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
		uiRoot.invokeEventListener (new ChipsPurchaseEvent (CLOSE));
		gameObject.SetActive (false);
	}

}
