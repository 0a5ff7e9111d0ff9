/*
 * In-app store screen. While enabled it listens for OpenIAB's purchaseSucceededEvent and forwards
 * each Purchase to the UIRoot as a PurchaseEvent, and BuyProduct starts a purchase by SKU.
 * updateUI accepts three info kinds. StoreInfo sets up the offer and profile and remembers a
 * screen number. StoreInfoUpdate only refreshes the profile. PurchaseSuccessInfo refreshes the
 * profile and opens the success dialog. The back button returns the remembered screen number in a
 * StoreBackButtonClickEvent.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using OnePF;

    public class StoreManager : MonoBehaviour, UIComponent
    {
        public const string ID = "store_screen";

        public UserProfile profile;
        public GameObject offer;
        public PurchaseSuccessfulDialog purchaseSuccessfulDialog;

        private UIRoot uiRoot;
        private int whichScreen;

        public string Id
        {
            get { return ID; }
        }

        void Awake()
        {
            uiRoot = GetComponentInParent<UIRoot>();
        }

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached
            // while the screen is active.
            OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        }

        void OnDisable()
        {
            // While the screen is disabled, purchases that succeed are not forwarded by this
            // component.
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        }

        public void updateUI(UIInfo uiInfo)
        {
            if (uiInfo is StoreInfo)
            {
                StoreInfo info = (StoreInfo)uiInfo;
                // The number is kept until the next StoreInfo and is 0 if none has arrived.
                whichScreen = info.whichScreen;
                offer.SetActive(info.isOffer);
                profile.updateUI(info.userProfile);
            }
            else if (uiInfo is StoreInfoUpdate)
            {
                profile.updateUI(((StoreInfoUpdate)uiInfo).userProfile);
            }
            else if (uiInfo is PurchaseSuccessInfo)
            {
                profile.updateUI(((PurchaseSuccessInfo)uiInfo).userProfile);
                // The dialog is always opened with a default PurchaseSuccessfulInfo.
                purchaseSuccessfulDialog.showUI(new PurchaseSuccessfulInfo());
            }
        }

        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public void hideUI(UIInfo uiInfo)
        {
            gameObject.SetActive(false);
        }

        public void BuyProduct(string sku)
        {
            // The result comes back only through purchaseSucceededEvent, and it is handled only
            // while this screen is enabled.
            OpenIAB.purchaseProduct(sku);
        }

        private void OnPurchaseSucceeded(Purchase purchase)
        {
            uiRoot.invokeEventListener(new PurchaseEvent(purchase));
        }

        public void OnClickBack()
        {
            // Sends the screen number from the most recent StoreInfo.
            uiRoot.invokeEventListener(new StoreBackButtonClickEvent(whichScreen));
        }

        /// <summary>
        /// The nested info and event types return the store's ID, so store data is matched to this
        /// screen.
        /// </summary>
        public struct StoreInfo : UIInfo
        {
            public UserProfileInfo userProfile;
            public bool isOffer;
            public int whichScreen;

            public StoreInfo(UserProfileInfo userProfile, bool isOffer, int whichScreen)
            {
                this.userProfile = userProfile;
                this.isOffer = isOffer;
                this.whichScreen = whichScreen;
            }

            public string Id
            {
                get { return ID; }
            }
        }

        public struct StoreInfoUpdate : UIInfo
        {
            public UserProfileInfo userProfile;

            public StoreInfoUpdate(UserProfileInfo userProfile)
            {
                this.userProfile = userProfile;
            }

            public string Id
            {
                get { return ID; }
            }
        }

        public struct StoreBackButtonClickEvent : UIEvent
        {
            public const string BACK_BTN_STORE = "back_btn_store";

            public int frmWhichScreen;

            public StoreBackButtonClickEvent(int frmWhichScreen)
            {
                this.frmWhichScreen = frmWhichScreen;
            }

            public string Id
            {
                get { return BACK_BTN_STORE; }
            }
        }
    }

    /// <summary>
    /// Top-level info that also targets StoreManager.ID, handled by the success branch of updateUI.
    /// </summary>
    public struct PurchaseSuccessInfo : UIInfo
    {
        public int value;
        public UserProfileInfo userProfile;

        public PurchaseSuccessInfo(int value, UserProfileInfo userProfile)
        {
            this.value = value;
            this.userProfile = userProfile;
        }

        public string Id
        {
            get { return StoreManager.ID; }
        }
    }

    /// <summary>
    /// Event wrapping the OpenIAB Purchase that succeeded, identified by purchase_event.
    /// </summary>
    public struct PurchaseEvent : UIEvent
    {
        public const string PURCHASE_EVENT = "purchase_event";

        public Purchase Purchase;

        public PurchaseEvent(Purchase purchase)
        {
            Purchase = purchase;
        }

        public string Id
        {
            get { return PURCHASE_EVENT; }
        }
    }
}
