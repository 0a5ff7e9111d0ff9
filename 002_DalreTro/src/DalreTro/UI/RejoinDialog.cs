/*
 * Rejoin dialog. updateUI shows level and bankroll from a RejoinDialogInfo, resets the buy-in
 * slider and starts the ProgressBarTimer. A RejoinDialogVisibilityInfo with isVisible false closes
 * the dialog. The buy-in is the slider value times stakesMin; when it exceeds the bankroll it is
 * shown in red and Play is disabled. Play sends a RejoinEvent with that amount, while Quit and
 * timer expiry both send QUIT with 0.
 */
using UnityEngine;
using DalreTro.UI;
using UnityEngine.UI;

namespace DalreTro.UI
{
	public class RejoinDialog : MonoBehaviour, DialogComponent
	{
		public const string QUIT = "quit";
		public const string PLAY = "play";
		public const string ID = "rejoin_dialog";

		[Header ("header variables")]
		public Text levelText;
		public Text moneyText;

		[Header ("BuyIn panel variables")]
		public RectTransform buyInPanel;
		public Slider buyInSlider;
		public Text buyInAmountText;
		public Button playButton;

		public ProgressBarTimer progressBar;
		public GameObject background;
	

		UIRoot uiRoot;
		RejoinDialogInfo dialogInfo;
		long mbuyInAmount;


		public string Id {
			
			get {
				
				return ID;
			}
			
		}

		public bool IsVisible {
			
			get {
				
				return gameObject.activeInHierarchy;
			}
		}
		void Awake ()
		{
			uiRoot = GetComponentInParent<UIRoot> ();
			buyInSlider.onValueChanged.AddListener (OnBuyInValueChanged);
		}

		void OnEnable ()
		{
			
			background.SetActive (true);
			background.transform.SetAsFirstSibling ();
		}
		
		void OnDisable ()
		{
			background.SetActive (false);

		}

		public void updateUI (UIInfo uiInfo)
		{
			if (uiInfo is RejoinDialogInfo) {
				// Stored before the slider is reset, because changing buyInSlider.value fires
				// OnBuyInValueChanged, which reads stakesMin and bankroll from this field.
				dialogInfo = (RejoinDialogInfo)uiInfo;
				levelText.text = "Level " + dialogInfo.level;
				moneyText.text = MoneyFormat.toMillionFormat (dialogInfo.bankroll);

				buyInSlider.minValue = 20;
				buyInSlider.value = buyInSlider.minValue;
				int amount = (int)(20 * dialogInfo.stakesMin);
				// stakesMin must not be 0, since the remainder by zero throws.
				this.mbuyInAmount = amount - (amount % dialogInfo.stakesMin);
				string c;
				if (amount > dialogInfo.bankroll) {
					c = "#ff0000ff";
					playButton.interactable = false;
				}
				else {
					c = "#ffffffff";
					playButton.interactable = true;
				}
				buyInAmountText.text = string.Format ("<color={0}>${1}</color>", c, this.mbuyInAmount.ToString ());

				progressBar.upDateTimer ((RejoinDialogInfo)uiInfo, this);
			} else if (uiInfo is RejoinDialogVisibilityInfo) {
				if (!((RejoinDialogVisibilityInfo)uiInfo).isVisible) {
					gameObject.SetActive (false);
				}
			}
		}
		
		public void showUI (UIInfo uiInfo)
		{
			// Only a RejoinDialogInfo opens the dialog; a visibility info passed here is ignored.
			if (!(uiInfo is RejoinDialogInfo))
				return;
			updateUI (uiInfo);
			gameObject.SetActive (true);
			GetComponent<RectTransform> ().SetAsLastSibling ();
		}
		
		public void hideUI (UIInfo uiInfo)
		{
			gameObject.SetActive (false);

		}

		public void OnBuyInValueChanged (float sliderValue)
		{
			// Affordability is checked on this unrounded amount, before it is cut to a stakes
			// multiple.
			int amount = (int)(sliderValue * dialogInfo.stakesMin);
			string c;
			if (amount > dialogInfo.bankroll) {
				c = "#ff0000ff";
				playButton.interactable = false;
			}
			else {
				c = "#ffffffff";
				playButton.interactable = true;
			}
			// Rounds down to a multiple of stakesMin; slider 20.5 with stakesMin 50 gives 1025,
			// which becomes 1000.
			this.mbuyInAmount = amount - (amount % dialogInfo.stakesMin);
			buyInAmountText.text = string.Format ("<color={0}>${1}</color>", c, this.mbuyInAmount.ToString ());
		}

		/// <summary>
		/// Called by ProgressBarTimer when the countdown ends, with the same effect as pressing
		/// Quit.
		/// </summary>
		public void OnTimerComplete ()
		{
			OnClickQuit ();
		}
		
		public void OnClickPlay ()
		{
			uiRoot.invokeEventListener (new RejoinEvent (mbuyInAmount, PLAY));
		}
		
		public void OnClickQuit ()
		{
			uiRoot.invokeEventListener (new RejoinEvent (0, QUIT));
		}
	
	}
}
