/*
 * Maintenance notice whose only button quits the application. It raises its background when
 * enabled and moves itself to the front in showUI; updateUI ignores its info.
 */
using UnityEngine;

namespace DalreTro.UI
{
	public class ServerMaintenece : MonoBehaviour, DialogComponent
	{
		public const string ID = "server under maintenance";
		public GameObject backGround;

		void OnEnable ()
		{
			backGround.SetActive (true);
			backGround.transform.SetAsFirstSibling ();
		}

		void OnDisable ()
		{
			backGround.SetActive (false);
		}

		public void onClickButton ()
		{
			// Application.Quit has no effect inside the editor.
			Application.Quit ();
		}
	
		#region UIComponent implementation

		public void updateUI (UIInfo uiInfo)
		{

		}

		public void showUI (UIInfo uiInfo)
		{
			gameObject.SetActive (true);
			transform.SetAsLastSibling ();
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

		public string Id {
			get {
				return ID;
			}
		}

	}
}
