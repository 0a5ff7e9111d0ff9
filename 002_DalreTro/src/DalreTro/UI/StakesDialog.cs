/*
 * Drives three modal dialogs and defines the data and event structs they exchange with a UIRoot
 * parent. StakesDialog is a two-panel flow: the stakes panel picks a ChipsStakes tier from the
 * list in a StakesDialogInfo, then the buy-in panel picks an amount in steps of that tier's
 * stakesMin, and confirming sends a StakesSelectionEvent and closes the dialog. UserProfileDialog
 * fills text fields from a UserProfileDialogInfo and builds one milestone icon per achievement
 * key. WatchVedioDialog only forwards its close and watch presses as events. Each dialog turns on
 * its background object when enabled and moves it to the first sibling slot so it draws behind its
 * siblings.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
namespace DalreTro.UI
{
	#region Stakes_Dialog
	/// <summary>
	/// The slider and button handlers all read dialogInfo, so they depend on updateUI or showUI
	/// having stored a StakesDialogInfo first.
	/// </summary>
	public class StakesDialog : MonoBehaviour, DialogComponent
	{
		public const string ID = "stakes_dialog";

        [Header("header variables")]
		public Text levelText;
		public Text moneyText;

		[Header("Stakes panel variables")]
		public RectTransform stakesPanel;
		public Text stakesText;
		public Text buyInText; 
		public Slider stakesSlider;
		public Button selectStakesButton;

		[Header("BuyIn panel variables")]
		public RectTransform buyInPanel;              
		public Slider buyInSlider;
		public Text buyInAmountText;
		public Button playButton;

	   
		public GameObject background;


		private UIRoot uiRoot;
		private StakesDialogInfo dialogInfo;
		/// <summary>
		/// Last amount computed by OnBuyInValueChanged, rounded down to a multiple of stakesMin;
		/// OnSelectBuyIn sends this value.
		/// </summary>
		private long buyInMoney;
        /// <summary>
        /// Set by onSelectStakes and used there only to set the buy-in slider range.
        /// </summary>
        private ChipsStakes selectedChipsStakes;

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

 		/// <summary>
 		/// Every activation resets the dialog to the stakes panel, so reopening never starts on the
 		/// buy-in panel.
 		/// </summary>
 		void OnEnable()
		{
			background.SetActive(true);
			background.transform.SetAsFirstSibling();
			stakesPanel.gameObject.SetActive(true);
			buyInPanel.gameObject.SetActive(false);
		}
		void OnDisable()
		{
			background.SetActive(false);
		}

		void Awake()
		{
			// May be null with no UIRoot ancestor; OnSelectBuyIn and close skip dispatch in that
			// case.
			uiRoot = GetComponentInParent<UIRoot>();
			// Both texts are set with <color> tags below, which render only with rich text on.
			stakesText.supportRichText = true;
			buyInText.supportRichText = true;
		}
	
		public void updateUI(UIInfo uiInfo)
		{
			if (!(uiInfo is StakesDialogInfo)) 
				return;

            // Passing StakesDialogInfo.NULL leaves the previous state and texts unchanged.
            if ((StakesDialogInfo)uiInfo != StakesDialogInfo.NULL) {
                dialogInfo = (StakesDialogInfo)uiInfo; 
                // Tier 0 is drawn directly here to match the slider being reset to 0 below.
                ChipsStakes stakes = dialogInfo.getStakes (0);
                long money = dialogInfo.bankroll;

				if (!stakes.Equals (ChipsStakes.NULL)) {
					string colorHex = "#ffffffff";
					// A tier is affordable when bankroll is at least buyInMin; e.g. bankroll 500
					// with buyInMin 1000 shows red text and disables the select button, while
					// bankroll 1000 stays white and enabled.
					if (money < stakes.buyInMin) {
						colorHex = "#ff0000ff";
						selectStakesButton.interactable = false;
					} else {
						selectStakesButton.interactable = true;
					}

					stakesText.text = string.Format ("<color={0}>${1}/ ${2}</color>",
						colorHex, MoneyFormat.toMillionFormat (stakes.stakesMin), MoneyFormat.toMillionFormat (stakes.stakesMax));


					buyInText.text = string.Format ("<color={0}>${1} / ${2}</color>",
						colorHex, MoneyFormat.toMillionFormat (stakes.buyInMin), MoneyFormat.toMillionFormat (stakes.buyInMax));

				} 

				// Integer slider values index stakesList, so 4 tiers give a range of 0 to 3.
				stakesSlider.maxValue = dialogInfo.stakesList.Count-1;
				stakesSlider.value = 0;
                levelText.text = "Level " + dialogInfo.level.ToString();
				moneyText.text = MoneyFormat.toMillionFormat (dialogInfo.bankroll) ;
			} 
		}

		public void showUI(UIInfo uiInfo)
		{
			if (!(uiInfo is StakesDialogInfo)) 
				return;
			updateUI (uiInfo);
			gameObject.SetActive (true);
			GetComponent<RectTransform>().SetAsLastSibling();
		}

		public void hideUI(UIInfo uiInfo)
		{
			gameObject.SetActive (false);
		}

		/// <summary>
		/// Slider callback for the stakes panel; the float is truncated to a tier index and the
		/// same affordability rule as updateUI sets colour and button state.
		/// </summary>
		public void onStakesValueChanged(float value)
		{
			ChipsStakes stakes = dialogInfo.getStakes((int)value);
			long money = dialogInfo.bankroll;

			if (!stakes.Equals (ChipsStakes.NULL)) {
				string colorHex = "#ffffffff";
				if (money < stakes.buyInMin) {
					colorHex = "#ff0000ff";
					selectStakesButton.interactable = false;
				} else {
					selectStakesButton.interactable = true;
				}
				stakesText.text = string.Format ("<color={0}>${1}/ ${2}</color>",
				                                colorHex, MoneyFormat.toMillionFormat(stakes.stakesMin), MoneyFormat.toMillionFormat(stakes.stakesMax));


				buyInText.text = string.Format ("<color={0}>${1} / ${2}</color>",
				                                colorHex, MoneyFormat.toMillionFormat(stakes.buyInMin),MoneyFormat.toMillionFormat(stakes.buyInMax));

			} 
		}


		/// <summary>
		/// Buy-in slider values count stakesMin units. With stakesMin 50 and slider 20.4, amount is
		/// 1020 and buyInMoney becomes 1000. The bankroll check uses the amount before rounding,
		/// and the shown figure is the raw number, not million format.
		/// </summary>
		public void OnBuyInValueChanged(float sliderValue)
		{
			ChipsStakes stakes = dialogInfo.getStakes((int)stakesSlider.value);
			// The tier comes from the stakes slider's current position, not from
			// selectedChipsStakes.
			if (stakes != ChipsStakes.NULL) 
			{
				long amount = (long)(sliderValue * stakes.stakesMin);
				string colorHex = "#ffffffff";
				if (amount > dialogInfo.bankroll) {
					colorHex = "#ff0000ff";
					playButton.interactable = false;
				} else {
					playButton.interactable = true;
				}
				// Subtracting the remainder rounds down to a whole multiple of stakesMin: 1020 -
				// 1020 % 50 = 1000.
				buyInMoney = (amount - (amount % stakes.stakesMin)) ;
				buyInAmountText.text = string.Format("<color={0}>${1}</color>",colorHex,buyInMoney.ToString());
			}
		}

		public void onSelectStakes()
		{
			selectedChipsStakes = dialogInfo.getStakes((int)stakesSlider.value);
			if (selectedChipsStakes != ChipsStakes.NULL) 
			{
				// Range bounds use long integer division, so buyInMin 1000 and buyInMax 5000 with
				// stakesMin 50 give 20 to 100. The handler is called directly so buyInMoney and
				// its text refresh even when the slider value does not change.
				buyInSlider.minValue = selectedChipsStakes.buyInMin / selectedChipsStakes.stakesMin;
                buyInSlider.value = buyInSlider.minValue;
                OnBuyInValueChanged(buyInSlider.minValue);
				buyInSlider.maxValue = selectedChipsStakes.buyInMax / selectedChipsStakes.stakesMin;
			}
			// The panel switch happens even when the tier is NULL, leaving the buy-in slider range
			// as it was.
			stakesPanel.gameObject.SetActive (false);
			buyInPanel.gameObject.SetActive (true);
		}

        /// <summary>
        /// Both store and free chips buttons raise the same event type, told apart only by
        /// WhichButton.
        /// </summary>
        public void onSelectStore()
        {
            uiRoot.invokeEventListener(new StoreAndFreeChipsClickEvent(WhichButton.STORE));
        }

        public void onSelectFreeChips()
        {
            uiRoot.invokeEventListener(new StoreAndFreeChipsClickEvent(WhichButton.FREE_CHIPS));           
        }

		public void onBackToStakesPanel()
		{
			stakesPanel.gameObject.SetActive (true);
			buyInPanel.gameObject.SetActive (false);
		}

		/// <summary>
		/// The tier is re-read from the stakes slider. Closing with false suppresses the
		/// DialogCloseEvent, so listeners receive only the selection.
		/// </summary>
		public void OnSelectBuyIn()
		{
			ChipsStakes stakes = dialogInfo.getStakes((int)stakesSlider.value);
			StakesSelectionEvent stakesEvent = new StakesSelectionEvent (buyInMoney, stakes);
			if (uiRoot != null)
			{
				uiRoot.invokeEventListener(stakesEvent);
			}
			close (false);
		}


		/// <summary>
		/// Only isCross true raises a DialogCloseEvent with this dialog's ID; both paths deactivate
		/// the object.
		/// </summary>
		public void close(bool isCross)
		{
			gameObject.SetActive (false);
			if (uiRoot != null && isCross) 
			{
				uiRoot.invokeEventListener(new DialogCloseEvent (ID));
			}
		}
	}


	/// <summary>
	/// Table-limit tier with value equality over its four fields. NULL is a settable static
	/// sentinel, so any tier whose fields match it is treated as missing.
	/// </summary>
	[Serializable]
	public struct ChipsStakes {

		public long stakesMin;
		public long stakesMax;
		public long buyInMin;
		public long buyInMax;

		public ChipsStakes(long stakesMin,long stakesMax, long buyInMin , long buyInMax)
		{
			this.stakesMin = stakesMin;
			this.stakesMax = stakesMax;
			this.buyInMin = buyInMin;
			this.buyInMax = buyInMax;

		} 

		public static ChipsStakes NULL{ get; set; }


		public override bool  Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (object.ReferenceEquals (this, obj))
			{
				return true;
			}

			// Requires the exact ChipsStakes type; any other object compares unequal.
			if (obj.GetType () != typeof(ChipsStakes))
			{
				return false;
			}
			ChipsStakes info = (ChipsStakes)obj;
			return stakesMin == info.stakesMin && stakesMax == info.stakesMax
				   &&  buyInMin == info.buyInMin && buyInMax == info.buyInMax;
		}

		public override int GetHashCode ()
		{
			// XORs the four field hashes, so equal tiers always hash alike.
			return stakesMin.GetHashCode () ^ stakesMax.GetHashCode () 
				^ buyInMin.GetHashCode() ^ buyInMax.GetHashCode();						
		}

		public override string ToString ()
		{
			return string.Format ("[StakesInfo: stakesMin={0}, stakesMax={1}, buyInMin={2}, buyInMax={3}]", stakesMin, stakesMax, buyInMin, buyInMax);
		}

		/// <summary>
		/// Both operators delegate to Equals, so == compares field values.
		/// </summary>
		public static bool operator == (ChipsStakes lhs, ChipsStakes rhs) 
		{
			return lhs.Equals(rhs);
		}
					
		public static bool operator != (ChipsStakes lhs, ChipsStakes rhs) 
		{
			return !lhs.Equals(rhs);
		}
	}


	/// <summary>
	/// Carries the chosen buy-in and tier to UIRoot listeners under a fixed Id.
	/// </summary>
	public struct StakesSelectionEvent : UIEvent{
	
		private long mBuyinAmount;
		private ChipsStakes mStakesInfo;

		public const string STAKES_SELECTION_EVENT = "STAKES_SELECTION_EVENT";

		public StakesSelectionEvent(long mBuyinAmount , ChipsStakes mStakesInfo){
			this.mBuyinAmount = mBuyinAmount;
			this.mStakesInfo = mStakesInfo;
		}

		public string Id { 
			get { 
				return STAKES_SELECTION_EVENT;
			}
		}

		public  ChipsStakes stakesInfo {
			get {
				return  mStakesInfo;
			}
		}

		public long buyinAmount{
			get{
				return mBuyinAmount;
			}
		}
    }

    /// <summary>
    /// Id is the same for both buttons; whichBtn carries which one was pressed.
    /// </summary>
    public struct StoreAndFreeChipsClickEvent : UIEvent
    {
        public const string STORE_AND_FREE_CHIPS_CLICK_EVENT = "store & free chips click event";
        public WhichButton whichBtn;

        public StoreAndFreeChipsClickEvent(WhichButton whichBtn) 
        {
            this.whichBtn = whichBtn;
        }
        public string Id
        {
            get
            {
                return STORE_AND_FREE_CHIPS_CLICK_EVENT;
            }
        }
    }
	#endregion
	#region User_Profile_Dialog
	public class UserProfileDialog : MonoBehaviour , DialogComponent {
		public const string ID = "USER_PROFILE_DIALOG";

		public Text name;
		public Text badge;
		public Text bankroll;
		public Text totalHandsWon;
		public Text totalHandsLost;
		public Text maxChipsWon;
		public Text level;
		public Image profilePic;
		public GameObject achievementsContainer;
		public GameObject mileStonePicPrefab;
		public GameObject background;

		/// <summary>
		/// Loaded from Resources on the first profile update and reused afterwards.
		/// </summary>
		private Sprite[] mileStones;
		private Sprite showDown;
		void Awake()
		{
		}

        void OnEnable()
        {
            background.SetActive(true);
            background.transform.SetAsFirstSibling();
        }
        void OnDisable()
        {
            background.SetActive(false);
        }

        public void updateUI(UIInfo uiInfo)
		{
			// Runs before the type check, so any update clears old icons, and repeated updates
			// never stack duplicates.
			achievementsContainer.transform.DestroyChilds();
			if(uiInfo is UserProfileDialogInfo)
			{
				if(mileStones == null || showDown == null)
				{
					// SetMileStones indexes up to mileStones[11], so this folder must yield at
					// least 12 sprites.
					mileStones = Resources.LoadAll<Sprite>("milestones");
					showDown = Resources.Load<Sprite>("showdown_miles");
				}
				UserProfileDialogInfo info = (UserProfileDialogInfo)uiInfo;
				SetUIParameters(info.pic,info.name,info.badge,info.level,info.achievements
				               ,info.bankRoll,info.totalHandsWon,info.totalHandsLost,info.maxChipsWon);

			}
		}
		public void showUI(UIInfo uiInfo)
		{
			updateUI (uiInfo);
			gameObject.SetActive (true);
		}

		public void hideUI(UIInfo uiInfo)
		{

			gameObject.SetActive (false);
		}

		public bool IsVisible {
			get {
				return gameObject.activeInHierarchy;
			}
		}

		public string Id {
			get {
				return ID;
			}
		}



		public void onClickCross()
		{
			gameObject.SetActive (false);
		}

		/// <summary>
		/// Only achievement keys are read; each key adds an icon whatever its bool value is.
		/// </summary>
		void SetUIParameters(Sprite pic, string name, string badge, int level, IDictionary<string,bool> achievements
		                     , double bankRoll , int totalHandsWon , int totalHandsLost, double maxChipsWon) 
		{
			this.name.text = name;
            this.badge.text = badge;
			this.level.text = "LEVEL " + level.ToString();
			this.bankroll.text = bankRoll.ToString();
			this.totalHandsWon.text = totalHandsWon.ToString();
			this.totalHandsLost.text = totalHandsLost.ToString();
			this.maxChipsWon.text = maxChipsWon.ToString();
			profilePic.overrideSprite = pic;
			ICollection<string> keys = achievements.Keys;
			foreach (string id in keys) {
						SetMileStones (id);
			}
		}

		/// <summary>
		/// Maps achievement ids to sprites, with "8" using the separate showdown sprite. An id with
		/// no case, such as "6", still gets an icon with the prefab's own sprite.
		/// </summary>
		void SetMileStones(string id)
		{
			GameObject currePic = Instantiate(mileStonePicPrefab);
			switch(id)
			{ 
				case "2":  currePic.GetComponent<Image>().overrideSprite = mileStones[0]; break;

				case "3":  currePic.GetComponent<Image>().overrideSprite = mileStones[1];break;

				case "4":  currePic.GetComponent<Image>().overrideSprite = mileStones[2];break;

				case "5":  currePic.GetComponent<Image>().overrideSprite = mileStones[3];break;

				case "7":  currePic.GetComponent<Image>().overrideSprite = mileStones[4];break;

				case "8":  currePic.GetComponent<Image>().overrideSprite = showDown;break;

				case "9":  currePic.GetComponent<Image>().overrideSprite = mileStones[5];break;

				case "10":  currePic.GetComponent<Image>().overrideSprite = mileStones[6];break;

				case "11":  currePic.GetComponent<Image>().overrideSprite = mileStones[7];break;

				case "12":  currePic.GetComponent<Image>().overrideSprite = mileStones[8];break;

				case "13":  currePic.GetComponent<Image>().overrideSprite = mileStones[9];break;

				case "14":  currePic.GetComponent<Image>().overrideSprite = mileStones[10];break;

				case "15":  currePic.GetComponent<Image>().overrideSprite = mileStones[11];break;
			}
			// Passing false keeps the prefab's local layout values under the container.
			currePic.transform.SetParent(achievementsContainer.transform,false);
		}

	}

	/// <summary>
	/// Plain data bag for UserProfileDialog; its Id matches that dialog's ID string.
	/// </summary>
	public struct UserProfileDialogInfo : UIInfo {
		public int totalHandsLost;
		public int totalHandsWon;
		public int level;
		public string name;
		public string badge;
		public double maxChipsWon;
		public  double bankRoll;
		public Sprite pic;
		public IDictionary<string, bool> achievements;

		public UserProfileDialogInfo(Sprite pic ,string name,string badge, int level, IDictionary<string,bool> achievements
		                             , double bankRoll , int totalHandsWon , int totalHandsLost, double maxChipsWon) 
		{
			this.name = name;
			this.badge = badge;
			this.level = level;
			this.bankRoll = bankRoll;
			this.totalHandsWon = totalHandsWon;
			this.totalHandsLost = totalHandsLost;
			this.maxChipsWon = maxChipsWon;
			this.achievements = achievements;
			this.pic = pic;
		}

		public string Id {
			get {
				return "USER_PROFILE_DIALOG";
			}
		}
	}

	public struct UserProfileEvent : UIEvent{
		public string Id{
			get
			{
				return "USER_PROFILE_DIALOG";
			}
		}
	}
   #endregion
	/// <summary>
	/// showUI ignores its argument and never calls updateUI; the dialog only raises button events.
	/// </summary>
	public class WatchVedioDialog : MonoBehaviour , DialogComponent
	{
		public const string ID = "watch vedio";
		public const string CLOSE = "close";
		public const string WATCH = "watch";
		private UIRoot uiRoot;
		public GameObject background;

		void Awake()
		{
			uiRoot = GetComponentInParent<UIRoot>();
		}
		void OnEnable()
		{
			background.gameObject.SetActive(true);
			background.transform.SetAsFirstSibling();
		}
		void OnDisable()
		{
			background.gameObject.SetActive(false);
		}

		public void updateUI(UIInfo uiInfo)
		{
		}

		public void showUI(UIInfo uiInfo)
		{
			gameObject.SetActive (true);
			gameObject.transform.SetAsLastSibling ();
		}

		public void hideUI(UIInfo uiInfo)
		{
			// Any other info type leaves the dialog visible.
			if (uiInfo is WatchVedioDialogInfo) {
				gameObject.SetActive (false);
			} 
		}

		public bool IsVisible {
			get {
				return gameObject.activeInHierarchy;
			}
		}

		public string Id {
			get {
				return ID;
			}
		}
		public void OnClickClose()
		{
			// The close event is sent before deactivation, so listeners run while the dialog is
			// still active.
			uiRoot.invokeEventListener(new WatchVedioDialogEvent(CLOSE));
			gameObject.SetActive (false);
		}

		public void OnClickWatchVedio()
		{
			// Watching does not hide the dialog; hiding is left to a later hideUI with a
			// WatchVedioDialogInfo.
			uiRoot.invokeEventListener (new WatchVedioDialogEvent (WATCH));
		}

	}
	public struct WatchVedioDialogInfo : UIInfo
	{
		public string Id {
			get {
				return "watch vedio";
			}
		}
	}
	/// <summary>
	/// Id is the pressed button's string, CLOSE or WATCH, not a fixed event id.
	/// </summary>
	public struct WatchVedioDialogEvent : UIEvent
	{ 
		string whichBtn;
		public WatchVedioDialogEvent(string whichBtn)
		{
		  this.whichBtn = whichBtn;	
		}
		public string Id {
			get {
					return whichBtn;
				 }
			}
	}

}
