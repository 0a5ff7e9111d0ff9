/*
 * Drives the in-game heads-up display from UIInfo structs: updateUI and showUI test each info's
 * runtime type and apply it to the seat profiles, action controls, pot label, wait text and sound
 * icons found on the HudZone of the same object. Profile clicks and the home and new-table buttons
 * go back out as events through the parent UIRoot. A five-second coroutine switches the local
 * profile toggler off after another seat's turn or win, and the local seat's own turn or win
 * cancels it. The sound and music flags and the last clicked seat are static, so all HudManager
 * instances share them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace DalreTro.UI
{
    public class HudManager : MonoBehaviour, UIComponent
    {
        public GameObject waitText;
        public Toggle soundToggle;
        public Toggle musicToggle;

        private HudZone hudZone;
        private UIRoot uiRoot;
        public static int seatIndex;

        public Sprite[] sound;
        public Sprite[] music;
        public Image soundImg;
        public Image musicImg;
        public static bool isSoundEnable;
        public static bool isMusicEnable;

        public string Id
        {
            get { return HudZone.ID; }
        }

        void Awake()
        {
            hudZone = GetComponent<HudZone>();
            uiRoot = GetComponentInParent<UIRoot>();
        }

        /// <summary>
        /// Clearing every seat and the shared PlayerProfile.profileImgs collection means a
        /// re-enabled HUD starts without the previous table's profiles.
        /// </summary>
        void OnDisable()
        {
            for (int i = 0; i < hudZone.playerProfiles.Length; i++)
            {
                hudZone.playerProfiles[i].clearProfile();
            }
            PlayerProfile.profileImgs.Clear();
        }

        public void updateUI(UIInfo info)
        {
            if (info is ProfileInfo)
            {
                ProfileInfo profileInfo = (ProfileInfo)info;
                int playerIndex = profileInfo.playerIndex;
                // Out-of-range or inactive seats are skipped; a valid update also clears that
                // seat's winner display and hides its cards.
                if (validatePlayerIndex(playerIndex))
                {
                    PlayerProfile profile = hudZone.playerProfiles[playerIndex];
                    profile.PLAYER_INDEX = playerIndex;
                    profile.updateProfile(profileInfo);
                    profile.showWinners(false);
                    profile.hideCards();
                }
            }
            else if (info is PlayerActionInfo)
            {
                PlayerActionInfo actionInfo = (PlayerActionInfo)info;
                // For the local seat: hide every control, show the control at getActionIndex for
                // each offered action, then hide again any control whose playerAction is still
                // PlayerAction.NULL. Example: if CALL and RAISE are offered, the controls at slots
                // 1 and 2 are shown.
                if (actionInfo.seatIndex == hudZone.currentPlayerIndex)
                {
                    foreach (PokerActionManager control in hudZone.actionControls)
                        control.showPossibleActions(false, PlayerAction.NULL);

                    if (actionInfo.actions != null)
                    {
                        foreach (PlayerAction action in actionInfo.actions)
                            hudZone.actionControls[PlayerAction.getActionIndex(action.action)].showPossibleActions(true, action);

                        foreach (PokerActionManager control in hudZone.actionControls)
                        {
                            if (control.playerAction == PlayerAction.NULL)
                                control.showPossibleActions(false, PlayerAction.NULL);
                        }
                    }
                    // Cancels a pending five-second hide from an earlier turn, so the local
                    // toggler stays on during its own turn.
                    StopCoroutine("delayedOff");
                    hudZone.myProfileToggler.On();
                    hudZone.settingManager.close();
                }
                else if (hudZone.myProfileToggler.isOn())
                {
                    // Another seat's turn: a toggler that is on is switched off five seconds
                    // later.
                    StartCoroutine("delayedOff");
                }
                // Not checked by validatePlayerIndex, so seatIndex must be a valid index into
                // playerProfiles.
                hudZone.playerProfiles[actionInfo.seatIndex].updatePlayerTurn(actionInfo.actionTime);
            }
            else if (info is TableInfo)
            {
                TableInfo tableInfo = (TableInfo)info;
                // Zero or less resets the label to "0" and hides the pot object; a positive amount
                // shows it using double.ToString formatting.
                if (tableInfo.potAmount <= 0)
                {
                    hudZone.potAmount.transform.FindChild("pot_money").GetComponent<Text>().text = "0";
                    hudZone.potAmount.SetActive(false);
                }
                else
                {
                    hudZone.potAmount.SetActive(true);
                    hudZone.potAmount.transform.FindChild("pot_money").GetComponent<Text>().text = tableInfo.potAmount.ToString();
                }
            }
            else if (info is PlayerStateInfo)
            {
                PlayerStateInfo stateInfo = (PlayerStateInfo)info;
                if (stateInfo.isActive)
                    waitText.SetActive(false);
                else
                    waitText.SetActive(true);
            }
            else if (info is ClearProfileInfo)
            {
                ClearProfileInfo clearInfo = (ClearProfileInfo)info;
                hudZone.playerProfiles[clearInfo.seatIndex].clearProfile();
            }
            else if (info is DisplayPicInfo)
            {
                DisplayPicInfo picInfo = (DisplayPicInfo)info;
                PlayerProfile profile = hudZone.playerProfiles[picInfo.playerIndex];
                // playerIndex is used unchecked; an fbID of "0" goes to FetchBotImage and any
                // other value to FetchImage.
                if (picInfo.fbID == "0")
                    profile.FetchBotImage(picInfo.imgURL, picInfo.playerIndex);
                else
                    profile.FetchImage(picInfo.imgURL, picInfo.playerIndex);
            }
            else if (info is SoundToggleInfo)
            {
                SoundToggleInfo toggleInfo = (SoundToggleInfo)info;
                // Index 0 of sound and music is the icon for enabled and index 1 the icon for
                // disabled, so each array needs at least two sprites.
                if (toggleInfo.isSoundEnable)
                {
                    isSoundEnable = true;
                    soundImg.overrideSprite = sound[0];
                }
                else
                {
                    isSoundEnable = false;
                    soundImg.overrideSprite = sound[1];
                }

                if (toggleInfo.isMusicEnable)
                {
                    isMusicEnable = true;
                    musicImg.overrideSprite = music[0];
                }
                else
                {
                    isMusicEnable = false;
                    musicImg.overrideSprite = music[1];
                }
            }
            else
            {
                Debug.LogWarning("Invalid info for the hudmanager @ Update UI" + info.ToString());
            }
        }

        public void showUI(UIInfo info)
        {
            // updateUI runs first for every info, so HudInfo, CardInfo and WinnerInfo, which it
            // does not handle, also log its warning before being shown here.
            updateUI(info);

            if (info is HudInfo)
            {
                gameObject.SetActive(true);
                // The last sibling is drawn after, and so above, the other children of the same
                // parent.
                transform.SetAsLastSibling();
            }
            else if (info is ProfileInfo)
            {
                ProfileInfo profileInfo = (ProfileInfo)info;
                // The seat index is used directly here, so it must be valid; a profile with no
                // CanvasGroup keeps its alpha.
                CanvasGroup group = hudZone.playerProfiles[profileInfo.playerIndex].GetComponent<CanvasGroup>();
                if (group)
                    group.alpha = hudZone.showProfileAlpha;
            }
            else if (info is CardInfo)
            {
                CardInfo cardInfo = (CardInfo)info;
                if (validatePlayerIndex(cardInfo.playerIndex))
                    hudZone.playerProfiles[cardInfo.playerIndex].showCards(new CardInfo[] { cardInfo });
            }
            else if (info is WinnerInfo)
            {
                WinnerInfo winnerInfo = (WinnerInfo)info;
                if (validatePlayerIndex(winnerInfo.playerIndex))
                {
                    // Same toggler handling as a turn update: on for the local seat's win, delayed
                    // off for another seat's.
                    if (winnerInfo.playerIndex == hudZone.currentPlayerIndex)
                    {
                        StopCoroutine("delayedOff");
                        hudZone.myProfileToggler.On();
                        hudZone.settingManager.close();
                    }
                    else if (hudZone.myProfileToggler.isOn())
                    {
                        StartCoroutine("delayedOff");
                    }
                    hudZone.playerProfiles[winnerInfo.playerIndex].showWinners(true);
                }
            }
            else
            {
                Debug.LogWarning("Invalid info for the hudmanager @ show UI");
            }
        }

        public void hideUI(UIInfo info)
        {
            if (info is HudInfo)
            {
                gameObject.SetActive(false);
            }
            else if (info is ProfileInfo)
            {
                ProfileInfo profileInfo = (ProfileInfo)info;
                CanvasGroup group = hudZone.playerProfiles[profileInfo.playerIndex].GetComponent<CanvasGroup>();
                // Fading and clearing both happen only when the seat has a CanvasGroup.
                if (group)
                {
                    group.alpha = hudZone.hideProfileAlpha;
                    hudZone.playerProfiles[profileInfo.playerIndex].clearProfile();
                }
            }
            else if (info is CardInfo)
            {
                // Any CardInfo hides the cards at every seat; its fields are not read.
                foreach (PlayerProfile profile in hudZone.playerProfiles)
                    profile.hideCards();
            }
            else if (info is PlayerActionInfo)
            {
                foreach (PokerActionManager control in hudZone.actionControls)
                    control.showPossibleActions(false, PlayerAction.NULL);
            }
            else if (info is WinnerInfo)
            {
                foreach (PlayerProfile profile in hudZone.playerProfiles)
                    profile.showWinners(false);
                // Clearing winners also switches the local toggler off at once, without the
                // five-second delay.
                hudZone.myProfileToggler.Off();
            }
            else
            {
                Debug.LogWarning("Invalid info for the hudmanager @ show UI");
            }
        }

        public void OnClickPlayerProfile(PlayerProfile profile)
        {
            if (uiRoot != null)
                seatIndex = profile.PLAYER_INDEX;
            uiRoot.invokeEventListener(new PlayerProfileEvent(profile.PLAYER_INDEX));
        }

        private bool validatePlayerIndex(int index)
        {
            // A seat counts only when it is in range and its own GameObject is active; activeSelf
            // ignores whether a parent is inactive.
            return index >= 0 && index < hudZone.playerProfiles.Length && hudZone.playerProfiles[index].gameObject.activeSelf;
        }

        /// <summary>
        /// Started and stopped by its string name, so renaming it means changing those calls too.
        /// </summary>
        IEnumerator delayedOff()
        {
            float time = 5f;
            yield return new WaitForSeconds(time);
            hudZone.myProfileToggler.Off();
        }

        public void onHomeButtonClicked()
        {
            // Without a parent UIRoot the click does nothing.
            if (uiRoot != null)
                uiRoot.invokeEventListener(new HudEvent(HudEvent.HOME_SCREEN_EVENT));
        }

        public void onJoinNewTable()
        {
            if (uiRoot != null)
                uiRoot.invokeEventListener(new HudEvent(HudEvent.JOIN_NEW_TABLE_EVENT));
        }
    }
}
