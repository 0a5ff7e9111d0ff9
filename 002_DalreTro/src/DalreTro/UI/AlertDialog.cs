namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UIManager creates one alert per request from a prefab, and hiding or closing it destroys it.
    /// </summary>
    public class AlertDialog : MonoBehaviour, DialogComponent
    {
		public const string TRY_AGAIN = "try again";
        
        public RectTransform detailsPanel;
        public RectTransform waitingPanel;
        public Button closeButton;
        public Text titleText;
        public Text messageText;
        public Text detailText;
        public GameObject tryAgainBtn;
        public GameObject background;

        UIRoot uiRoot;
        AlertDialogInfo info;

        void Awake()
        {
            uiRoot = (UIRoot)GetComponentInParent(typeof(UIRoot));
        }

        /// <summary>
        /// Putting the background first among its siblings keeps it behind the dialog content.
        /// </summary>
        void OnEnable()
        {
            background.transform.SetAsFirstSibling();
        }

		#region UIComponent

		/// <summary>
		/// Comes from the last AlertDialogInfo that updateUI applied.
		/// </summary>
		public string Id {
            get { return info.Id; }
		}

		public void updateUI (UIInfo uiInfo)
		{

			if (!(uiInfo is AlertDialogInfo))
				return;

            AlertDialogInfo alertInfo = (AlertDialogInfo) uiInfo;
            this.info = alertInfo;

			

            this.titleText.text = alertInfo.title;
            this.messageText.text = alertInfo.message;
            this.detailText.text = alertInfo.detail;

            // When isWaiting is set, the details panel is shown and the message replaces the
            // detail text set just above.
            if (alertInfo.isWaiting)
            {
                waitingPanel.gameObject.SetActive(false);
                detailsPanel.gameObject.SetActive(true);
                this.detailText.text = alertInfo.message;
            } else
            {
                waitingPanel.gameObject.SetActive(true);
                detailsPanel.gameObject.SetActive(false);
            }

            // The close button is hidden for non-interactable alerts, and nothing here shows it
            // again.
            if (alertInfo.type == DialogType.NonInteractable)
            {
                this.closeButton.gameObject.SetActive(false);
            }

            // The try-again button appears only for this exact id, and every other id hides it.
            if(alertInfo.id == "YOUR INTERNET IS NOT WORKING")
            {
                Debug.Log("text "+alertInfo.id);
                tryAgainBtn.SetActive(true);
            }
            else
            {
                tryAgainBtn.SetActive(false);
            }

		}

		/// <summary>
		/// An alert that is already visible is neither updated nor moved. Otherwise it moves last
		/// so it draws above its siblings.
		/// </summary>
		public void showUI (UIInfo uiInfo)
		{

            if (!(uiInfo is AlertDialogInfo) || IsVisible)
                return;

            updateUI(uiInfo);

            this.gameObject.SetActive(true);
            this.GetComponent<RectTransform>().SetAsLastSibling();
        }

		/// <summary>
		/// Destroys the alert. UIManager.hideUI removes its map entry after this call.
		/// </summary>
		public void hideUI (UIInfo uiInfo)
		{
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
		}

		#endregion

		#region DialogComponent

		public bool IsVisible {
			get { return gameObject.activeInHierarchy; }
		}

        #endregion

        /// <summary>
        /// Swaps the two panels, and only does so in development builds.
        /// </summary>
        public void showDetails()
        {
            if (Debug.isDebugBuild)
            {
                detailsPanel.gameObject.SetActive(!detailsPanel.gameObject.activeSelf);
                waitingPanel.gameObject.SetActive(!waitingPanel.gameObject.activeSelf);
            }
        }


        /// <summary>
        /// The alert is deactivated before the event is sent, so a visible-dialog count taken while
        /// the event is handled leaves it out. If Awake found no UIRoot, it is looked up again
        /// here.
        /// </summary>
        public void close()
        {
            this.gameObject.SetActive(false);
            if (uiRoot != null)
            {
                uiRoot.invokeEventListener(new DialogCloseEvent(this.info.Id));
            }
            else
            {
                uiRoot = (UIRoot)GetComponentInParent(typeof(UIRoot));
                uiRoot.invokeEventListener(new DialogCloseEvent(this.info.Id));
            }

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Sends TRY_AGAIN and leaves the alert open.
        /// </summary>
        public void OnClickTryAgain()
        {
            if (uiRoot != null)
                uiRoot.invokeEventListener(new ButtonClickEvent(AlertDialog.TRY_AGAIN));
            else
            {
                uiRoot = (UIRoot)GetComponentInParent(typeof(UIRoot));
                uiRoot.invokeEventListener(new ButtonClickEvent(AlertDialog.TRY_AGAIN));
            }
        }
    }

    /// <summary>
    /// Its Id is the name of the clicked button, such as AlertDialog.TRY_AGAIN.
    /// </summary>
    public struct ButtonClickEvent : UIEvent
    {
        private string whichBtn;

        public ButtonClickEvent(string whichBtn)
        {
            this.whichBtn = whichBtn;
        }

		#region UIEvent Members

		public string Id {
			get 
			{
                return whichBtn;
			}
		}

		#endregion
	}

}
