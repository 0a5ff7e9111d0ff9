/*
 * Main menu screen. Through the UIComponent calls, showUI fills the profile, level, XP and spin
 * labels from a MainScreenInfo, activates the object and moves it to the end of its siblings.
 * hideUI only deactivates it. Each button handler sends a ButtonClickEvent with a fixed string id
 * to the UIRoot found among the parents in Awake.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class MainScreen : MonoBehaviour, UIComponent
    {
        public const string ID = "main_screen";

        public UserProfile profile;
        public Text levelText;
        public Text xpsText;
        public Text spinsText;

        private UIRoot uiRoot;

        public string Id
        {
            get { return ID; }
        }

        void Awake()
        {
            // GetComponentInParent searches this object and its ancestors for any component
            // implementing UIRoot. Clicks need it to have been found, because raise dereferences
            // uiRoot.
            uiRoot = GetComponentInParent<UIRoot>();
        }

        public void updateUI(UIInfo uiInfo)
        {
            // Other UIInfo types are silently ignored, so the same info can be offered to several
            // screens.
            if (!(uiInfo is MainScreenInfo))
                return;

            MainScreenInfo info = (MainScreenInfo)uiInfo;
            profile.updateUI(info.userProfile);
            levelText.text = "Level " + info.level;
            // Example: level 5, xps 1200 and spinsAvail 3 produce "Level 5", "1200 XP" and "3
            // Spins".
            xpsText.text = info.xps + " XP";
            spinsText.text = info.spinsAvail + " Spins";
        }

        public void showUI(UIInfo uiInfo)
        {
            updateUI(uiInfo);
            gameObject.SetActive(true);
            // As the last sibling the screen draws after, and therefore above, the other children
            // of its parent.
            transform.SetAsLastSibling();
        }

        public void hideUI(UIInfo uiInfo)
        {
            gameObject.SetActive(false);
        }

        private void raise(string id)
        {
            uiRoot.invokeEventListener(new ButtonClickEvent(id));
        }

        public void OnClickCashGame() { raise("CASH_GAME_EVENT"); }
        public void OnClickSettings() { raise("SETTINGS_EVENT"); }
        public void OnClickStore() { raise("STORE_EVENT"); }
        public void OnClickEditAvatar() { raise("EDIT_AVATAR"); }
        public void OnClickFreeSpin() { raise("FREE_SPIN"); }
        public void OnClickUserProfile() { raise("USER_PROFILE"); }
        public void OnClickAchievement() { raise("ACHIEVEMENT"); }
    }

    public struct MainScreenInfo : UIInfo
    {
        public UserProfileInfo userProfile;
        public int level;
        public int xps;
        public int spinsAvail;
        public bool isMusic;

        public MainScreenInfo(UserProfileInfo userProfile, int level, int xps, int spinsAvail, bool isMusic)
        {
            this.userProfile = userProfile;
            this.level = level;
            this.xps = xps;
            this.spinsAvail = spinsAvail;
            this.isMusic = isMusic;
        }

        /// <summary>
        /// Returns MainScreen.ID, tying this info to the main screen.
        /// </summary>
        public string Id
        {
            get { return MainScreen.ID; }
        }
    }
}
