/*
 * Settings screen. updateUI fills the picture, the name, the login label and three check marks
 * from a SettingInfo. showUI also activates the screen and brings it to the front, while hideUI
 * and the back button deactivate it. Each button sends a SettingEvent naming the pressed button
 * through the UIRoot found in Awake. Nothing here flips a check mark itself, so the marks change
 * only when a new SettingInfo arrives.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SettingsManager : MonoBehaviour, UIComponent
    {
        public const string ID = "settings_screen";

        public Image dp;
        public Text nameText;
        public Text loginText;
        public GameObject vibrateCheck;
        public GameObject soundCheck;
        public GameObject musicCheck;

        private UIRoot uiRoot;

        public string Id
        {
            get { return ID; }
        }

        void Awake()
        {
            uiRoot = GetComponentInParent<UIRoot>();
        }

        public void updateUI(UIInfo uiInfo)
        {
            // Any other UIInfo type is ignored without effect.
            if (!(uiInfo is SettingInfo))
                return;

            SettingInfo info = (SettingInfo)uiInfo;
            dp.overrideSprite = info.image;
            nameText.text = info.playerName;
            // The label offers the opposite of the current state: LOGOUT when logged in, LOGIN
            // otherwise.
            loginText.text = info.isFbLoggedIn ? "LOGOUT" : "LOGIN";
            // Each check mark is a GameObject turned on or off rather than a Toggle value.
            vibrateCheck.SetActive(info.checkBoxInfo.isVibrate);
            soundCheck.SetActive(info.checkBoxInfo.isSound);
            musicCheck.SetActive(info.checkBoxInfo.isMusic);
        }

        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public void hideUI(UIInfo uiInfo)
        {
            close();
        }

        public void close()
        {
            gameObject.SetActive(false);
        }

        private void raise(BUTTON_CLICK_EVENT whichBtn)
        {
            uiRoot.invokeEventListener(new SettingEvent(whichBtn));
        }

        /// <summary>
        /// The back event is sent first and the screen closed after, so listeners see the screen
        /// still active.
        /// </summary>
        public void OnClickBack() { raise(BUTTON_CLICK_EVENT.back); close(); }
        public void OnClickRank() { raise(BUTTON_CLICK_EVENT.handle_rank); }
        public void OnClickHowToPlay() { raise(BUTTON_CLICK_EVENT.how_to_play); }
        /// <summary>
        /// The same logout value is sent whether the label reads LOGIN or LOGOUT.
        /// </summary>
        public void OnClickLogout() { raise(BUTTON_CLICK_EVENT.logout); }
        public void OnClickMusic() { raise(BUTTON_CLICK_EVENT.music); }
        public void OnClickSound() { raise(BUTTON_CLICK_EVENT.sound); }
        public void OnClickVibrate() { raise(BUTTON_CLICK_EVENT.vibrate); }
    }

    /// <summary>
    /// Underlying values 0 to 6 follow declaration order, so reordering the names changes the
    /// numbers.
    /// </summary>
    public enum BUTTON_CLICK_EVENT
    {
        back,
        handle_rank,
        how_to_play,
        logout,
        music,
        sound,
        vibrate
    }

    /// <summary>
    /// The three sound and haptic flags that SettingsManager mirrors into its check marks.
    /// </summary>
    public struct CheckBoxInfo
    {
        public bool isVibrate;
        public bool isSound;
        public bool isMusic;

        public CheckBoxInfo(bool isVibrate, bool isSound, bool isMusic)
        {
            this.isVibrate = isVibrate;
            this.isSound = isSound;
            this.isMusic = isMusic;
        }
    }

    /// <summary>
    /// Data for SettingsManager, routed to it by SettingsManager.ID.
    /// </summary>
    public struct SettingInfo : UIInfo
    {
        public Sprite image;
        public string playerName;
        public CheckBoxInfo checkBoxInfo;
        public bool isFbLoggedIn;

        public SettingInfo(Sprite image, string playerName, CheckBoxInfo checkBoxInfo, bool isFbLoggedIn)
        {
            this.image = image;
            this.playerName = playerName;
            this.checkBoxInfo = checkBoxInfo;
            this.isFbLoggedIn = isFbLoggedIn;
        }

        public string Id
        {
            get { return SettingsManager.ID; }
        }
    }

    /// <summary>
    /// Event carrying which settings button was pressed, identified by the string setting_event.
    /// </summary>
    public struct SettingEvent : UIEvent
    {
        public const string SETTING_EVENT = "setting_event";

        public BUTTON_CLICK_EVENT whichBtn;

        public SettingEvent(BUTTON_CLICK_EVENT whichBtn)
        {
            this.whichBtn = whichBtn;
        }

        public string Id
        {
            get { return SETTING_EVENT; }
        }
    }
}
