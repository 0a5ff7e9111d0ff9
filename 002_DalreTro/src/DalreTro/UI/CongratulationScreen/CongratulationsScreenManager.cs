/*
 * Displays a congratulations screen with a won amount and reports a button click.
 * CongratulationsUIInfo carries the amount into updateUI, which writes it to wonAmountText.
 * OnClickFacebook sends a ButtonClickEvent through the UIRoot found in Awake. showUI and hideUI
 * only toggle the object, so updateUI must be called separately to set the text.
 */
using UnityEngine;
using UnityEngine.UI;
/**
 * This class is responsible to display congratulations screen
 * */
namespace DalreTro.UI.CongratulationScreen
{
	public class CongratulationsScreenManager : MonoBehaviour, UIComponent {
		public const string CONGRATULATION_SCREEN 			   = "congratulations screen";
		public const string CONGRATULATION_SCREEN_UI_INFO 	   = "conratulation screen ui info";
		public const string CONGRATULATION_SCREEN_BUTTON_CLICK_EVENT = "conratulation screen button click event";

		public Text wonAmountText;

		
		private UIRoot root;
	

		/// <summary>
		/// An immutable payload that holds the won amount as an int.
		/// </summary>
		public struct CongratulationsUIInfo: UIInfo{
			private int wonAmount;

			public CongratulationsUIInfo(int wonAmt) {
				this.wonAmount = wonAmt;
			}

			public int WON_AMOUNT {
				get {
					return this.wonAmount;
				}
			}

			public string Id {
				get {
					return CongratulationsScreenManager.CONGRATULATION_SCREEN_UI_INFO;
				}
			}
		}

		/// <summary>
		/// An immutable event that records whether the button was clicked.
		/// </summary>
		public struct ButtonClickEvent : UIEvent{
			private bool isButtonClicked;
			
			public ButtonClickEvent(bool isButtonClicked) {
				this.isButtonClicked = isButtonClicked;
			}
			
			public bool IS_BUTTON_CLICKED {
				get {
					return this.isButtonClicked;
				}
			}
			
			public string Id {
				get {
					return CongratulationsScreenManager.CONGRATULATION_SCREEN_BUTTON_CLICK_EVENT;
				}
			}
		}

		void Awake(){
			root = (UIRoot)GetComponentInParent(typeof(UIRoot));
		}

		#region UIComponent implementation

		public void updateUI (UIInfo uiInfo)
		{
			// The direct cast throws InvalidCastException for any other UIInfo type.
			wonAmountText.text = ((CongratulationsUIInfo)uiInfo).WON_AMOUNT.ToString();
		}

		public void showUI (UIInfo uiInfo)
		{
			this.gameObject.SetActive(true);
		}

		public void hideUI (UIInfo uiInfo)
		{
			this.gameObject.SetActive(false);
		}

		public string Id {
			get {
				return CongratulationsScreenManager.CONGRATULATION_SCREEN;
			}
		}


		/// <summary>
		/// Depends on Awake having found a UIRoot. The event it sends always carries true.
		/// </summary>
		public void OnClickFacebook(){
			root.invokeEventListener(new ButtonClickEvent(true));
		}

		#endregion
		
	}

}
