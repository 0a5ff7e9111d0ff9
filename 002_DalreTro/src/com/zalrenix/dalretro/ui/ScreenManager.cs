/*
 * Routes the game's UI events to screen changes, scene prefab loading and server requests. In
 * Start it registers thirteen handler methods with the shared UI event listener, and each handler
 * acts only on the event Ids (or, for settings, the button values) it recognises. Handlers show,
 * hide or swap screens through UIManager, create and destroy prefabs loaded from Resources, and
 * send named DispatcherRequests through GCDispatcher, sometimes with a callback that runs when the
 * request completes. The avatar mannequin, the outer and inner casino objects and the
 * isLeaveNewRoom flag are fields shared across handlers. Some calls depend on earlier ones:
 * EnableAvatarMannequin must run before avatar edits, and the outer casino object must exist
 * before the casino doors open.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DalreTro.UI;
using DalreTro.UI.EditAvtar;

using com.zalrenix.dalretro.server;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.ui.clothesStore;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.poker;
using com.zalrenix.dalretro.utils;
using com.zalrenix.dalretro.fb;
using com.zalrenix.server.client;
using OnePF;

namespace com.zalrenix.dalretro.ui{
    /// <summary>
    /// Each handler is a private method registered in Start, and several are public entry points
    /// for other scripts (OnDoorsOpen, onVisitCasinoCompleted, SendJoinRoomRequest, PlayerOnSeat,
    /// DisableCasinoOuter).
    /// </summary>
    public class ScreenManager : MonoBehaviour{
        /// <summary>
        /// Negative codes that VerifyArticleAndGetPrice returns in place of a price;
        /// OnClothesPurchaseEvent tells them apart from a price by equality checks.
        /// ARTICLE_NOT_FOUND is also the value GetArticlePrice is compared against for a missing
        /// article.
        /// </summary>
        private const int ARTICLE_NOT_FOUND = -1;
        private const int LOW_BANK_ROLL = -2;
        private const int ARTICLE_ALREADY_PURCHASED = -3;
        /// <summary>
        /// The same text is passed to AlertSyncServer when the leave-room alert is shown and again
        /// when the leave callbacks hide it.
        /// </summary>
        private const string TRY_TO_LEAVE_ROOM = "Try To Leave Room ";

        /// <summary>
        /// Resources path of the mannequin prefab, loaded lazily by EnableAvatarMannequin.
        /// </summary>
        public string avatarMannequinName;
        /// <summary>
        /// Destroyed by hideResource but not set to null; Unity's overloaded null check treats a
        /// destroyed object as null, so showResource creates a new instance on the next open.
        /// </summary>
        private GameObject avatarMannequinsManager;
        /// <summary>
        /// Fetched again on every EnableAvatarMannequin because the mannequin object may be a new
        /// instance.
        /// </summary>
        private AvatarMannequinsManager avatarMannequinsManagerScript;

        /// <summary>
        /// Set by onLeaveNewRoom and read then cleared by SwitchView to choose which casino object
        /// to destroy.
        /// </summary>
        private bool isLeaveNewRoom = false;
        /// <summary>
        /// Resources paths of the outer and inner casino prefabs.
        /// </summary>
        public string casinoMirageOuter;
        public string casinoMirageInner;
        /// <summary>
        /// Object expected to carry a UnityADManager component; both ad entry points fetch it by
        /// name.
        /// </summary>
        public GameObject unityAdManager;
        /// <summary>
        /// Created by showResource on CASH_GAME_EVENT and destroyed by several back and close
        /// paths.
        /// </summary>
        private GameObject mirageOuterObj;
        /// <summary>
        /// Assigned either by showResource in onLeaveNewRoom or by the async load callback in
        /// showResourceAsynch.
        /// </summary>
        private GameObject mirageInnerObj;

        #region  AD Dialog
        /// <summary>
        /// Only the "watch" Id acts; it plays an ad and passes HandleADResult as the completion
        /// callback.
        /// </summary>
        void ADDialogEvent(UIEvent mEvent) {
        	switch(mEvent.Id){
        		case "watch" : 
        			((UnityADManager)unityAdManager.GetComponent("UnityADManager")).ShowAd(HandleADResult);
        			break;
        	}
        }
        /// <summary>
        /// Hides the ad dialog for any result, but only a Finished ad asks the server for a reward;
        /// a skipped or failed ad is only logged.
        /// </summary>
        void HandleADResult (ShowResult result){
            UIManager.Instance.hideUI(ScreenInfo.ADDialogInfo);
			switch (result) {
			case ShowResult.Finished:
				RequestServerForReward();
			    CDebug.Sysouts.Log("The ad was successfully shown.");
			    break;
			case ShowResult.Skipped:
			    CDebug.Sysouts.Log("The ad was skipped before reaching the end.");
			    break;
			case ShowResult.Failed:
			    CDebug.Sysouts.Log("The ad failed to be shown.");
			    break;
			}
		}
		/// <summary>
		/// Sends an ad_reward request whose body JsonTags builds with no arguments.
		/// </summary>
		void RequestServerForReward(){
			string request = JsonTags.GetADRewardRequest().ToString();
			DispatcherRequest dRequest = new DispatcherRequest("ad_reward",request);
			GCDispatcher.Instance.SendRequest(dRequest);
		}//RequestServerForReward
		#endregion

        // To buy dress or not , depends on the state.
        private void EditAvatarEvent(UIEvent mEvent) {
            // Handles every button of the avatar editor and of the insufficient-chips dialog
            // opened from it.
            switch (mEvent.Id) {
                case "edit avtar event":
                    // The cast assumes an event with this Id is always an EditAvtarEvent.
                    this.OnClothesChanged((EditAvtarManager.EditAvtarEvent)mEvent);
                    break;
                case "back btn":
                    // Back tears down the editor: the mannequin is destroyed, then the outfit
                    // screen is hidden.
                    this.hideResource(avatarMannequinsManager);
                    UIManager.Instance.hideUI(ScreenInfo.EditAvatarOutfitInfo(false));
                    break;
                case "edit avtar default code event":
                    this.OnClothesPurchaseEvent((EditAvtarManager.EditAvtarDefaultCodeEvent)mEvent);
                    break;
                case "male":
                case "female":
                    // Both gender buttons run the same toggle, so pressing the current gender
                    // still switches to the other one.
                    this.OnAvatarSwitch();
                    break;
                case "done":
                    this.avatarMannequinsManagerScript.OnPurchaseDone();
                    break;
                case "buy":
                    // Buy closes the dialog and the editor and opens the store with screen type 2;
                    // the store's back button maps 2 back to the editor, which then rebuilds the
                    // mannequin.
                    UIManager.Instance.hideUI(ScreenInfo.GetInsufficientChipsInfo);
                    hideResource(avatarMannequinsManager);
                    UIManager.Instance.hideUI(ScreenInfo.EditAvatarOutfitInfo(false));
                    UIManager.Instance.showUI(ScreenInfo.StoreScreen(2));
                    break;
                case "get free":
                    UIManager.Instance.hideUI(ScreenInfo.GetInsufficientChipsInfo);
                    // Get free replaces the insufficient-chips dialog with the ad dialog.
                    UIManager.Instance.showUI(ScreenInfo.ADDialogInfo);
                    break;
            }
        }
        /// <summary>
        /// A buy event checks the price locally before any request; a non-buy event means the
        /// article is already owned, so it is worn and the user data is synced.
        /// </summary>
        private void OnClothesPurchaseEvent(EditAvtarManager.EditAvtarDefaultCodeEvent mEvent) {
            if (mEvent.isBuy) {
                int articleID = mEvent.artID;
                int artPrice = VerifyArticleAndGetPrice(articleID);
                // Not enough chips shows the insufficient-chips dialog; not-found and
                // already-owned articles are only logged inside VerifyArticleAndGetPrice and do
                // nothing here.
                if (artPrice == LOW_BANK_ROLL) {
                    UIManager.Instance.showUI(ScreenInfo.GetInsufficientChipsInfo);
                } else if (artPrice != ARTICLE_NOT_FOUND && artPrice != ARTICLE_ALREADY_PURCHASED) {
                    // The article code and price are stored in C next to the purchase request that
                    // follows.
                    C.ArticleInfo = mEvent.avatarCode;
                    C.ArticlePrice = artPrice;
                    SendArticlePurchaseRequest(articleID);
                }
            } else {
                // The dress is applied to the mannequin first, then set_user_data is sent.
                this.avatarMannequinsManagerScript.UseDress(mEvent.avatarCode);
                SendRequestAvatarSwitchRequestToServer();
            }
        }
        /// <summary>
        /// Checks ownership first, then the price for the player's current avatar type. Example
        /// with bankRoll 500: price 800 gives LOW_BANK_ROLL, price 300 gives 300, and price 500
        /// also passes because the test is &lt;=.
        /// </summary>
        private int VerifyArticleAndGetPrice(int articleID) {
            AvatarArticles mArticles = AvatarArticles.Instance;
            if (!mArticles.IsArticleAlreadyPurchased(articleID)) {
                PlayerInfo player = UserInfo.Instance.playerInfo;
                int articlePrice = mArticles.GetArticlePrice(articleID, player.avatarInfo.typeIndex);
                if (articlePrice == ARTICLE_NOT_FOUND) {
                    CDebug.GServer.Log("Article not found");
                    return ARTICLE_NOT_FOUND;
                } else if (articlePrice > player.bankRoll) {
                    CDebug.GServer.Log("low bankRoll");
                    return LOW_BANK_ROLL;
                } else if (articlePrice <= player.bankRoll) {
                    return articlePrice;
                }
            } else {
                CDebug.GServer.Log("Article already purchased.");
                return ARTICLE_ALREADY_PURCHASED;
            }
            // The > and <= tests cover every int value, so this return only satisfies the
            // compiler's rule that every path returns a value.
            return ARTICLE_NOT_FOUND;
        }
        private void SendArticlePurchaseRequest(int articleID) {
            DispatcherRequest dRequest;
            // The server request takes a string array, so the single ID is converted and wrapped
            // in a one-element array.
            string request = JsonTags.GetAvatarArticlePurchaseRequest(new[] { articleID + "" }).ToString();
            dRequest = new DispatcherRequest("avatar_buy_articles", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }
        /// <summary>
        /// The old avatar is disabled before the type index changes, then the mannequin switches,
        /// the outfit screen refreshes, and the new type is sent to the server.
        /// </summary>
        private void OnAvatarSwitch() {
            this.avatarMannequinsManagerScript.DisablePreviousAvatar();
            PlayerInfo player = UserInfo.Instance.playerInfo;
            // Toggles between the two types: 0 becomes 1, and any other value, such as 1 or 2,
            // becomes 0.
            player.avatarInfo.typeIndex = player.avatarInfo.typeIndex == 0 ? 1 : 0;
            this.avatarMannequinsManagerScript.OnAvatarSwitch();
            UIManager.Instance.updateUI(ScreenInfo.EditAvatarOutfitInfo(false));
            SendRequestAvatarSwitchRequestToServer();
        }

        private void OnClothesChanged(EditAvtarManager.EditAvtarEvent mEvent){
            this.avatarMannequinsManagerScript.OnClothesChanged(mEvent.change,mEvent.avatarCode);
        }
        /// <summary>
        /// Every path that opens the outfit screen calls this right after showUI, so the mannequin
        /// and its script exist before editor events arrive.
        /// </summary>
        private void EnableAvatarMannequin() {
            showResource(avatarMannequinName, ref avatarMannequinsManager);
            this.avatarMannequinsManagerScript = (AvatarMannequinsManager)avatarMannequinsManager.GetComponent("AvatarMannequinsManager");
        }

        /// <summary>
        /// Sends set_user_data after an avatar type switch or a change of worn dress.
        /// </summary>
        private void SendRequestAvatarSwitchRequestToServer() {
            DispatcherRequest dRequest;
            string request = JsonTags.SetUserDataRequest().ToString();
            dRequest = new DispatcherRequest("set_user_data", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }

        /// <summary>
        /// Public handler for the poker HUD: betting actions, chat, leaving the table, profiles and
        /// audio toggles.
        /// </summary>
        public void onHudEvent(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "POKER_PRE_DECISION_EVENT":
                    PlayerPreDecisionEvent clickEvent = (PlayerPreDecisionEvent)mEvent;
                    // An active pre-decision stores the lowercased action name; an inactive one
                    // stores an empty string, which clears the choice.
                    string preselectedAction = clickEvent.active ? clickEvent.action.action.ToLower() : string.Empty;
                    UserInfo.Instance.preSelectedAction = preselectedAction;
                    break;
                case "POKER_ACTION_EVENT":
                    PlayerAction playerAction = ((PlayerActionEvent)mEvent).action;
                    string strAction = JsonTags.GetActionRequest(playerAction.action, playerAction.amount).ToString();
                    // Actions go to peers as UTF-8 bytes of the JSON request, not through
                    // GCDispatcher.
                    byte b = GameClient.Instance.SendUpdatePeers(C.GetUtf8Bytes(strAction));
                    // Running total of chips committed this hand; onLeaveRoomDone logs it as the
                    // amount lost before ResetValues.
                    UserInfo.Instance.totalAmountInCurrentHand += playerAction.amount;
                    break;
                case "CHAT_ACTION_EVENT":
                    string msg = ((ChatActionEvent)mEvent).message;
                    GameClient.Instance.SendChat(JsonTags.GetChatResponse(msg).ToString());
                    break;
                case "HOME_SCREEN_EVENT":
                    // Both leave paths show the same alert and send leave_room with byte 4. Only
                    // the callback differs: return to the main screen, or go back to stakes
                    // selection.
                    UIManager.Instance.showUI(ScreenInfo.AlertSyncServer(TRY_TO_LEAVE_ROOM));
                    DispatcherRequest dRequest = new DispatcherRequest("leave_room", (byte)4);
                    GCDispatcher.Instance.SendRequest(dRequest, onLeaveRoomDone);
                    break;
                case "JOIN_NEW_TABLE_EVENT":
                    UIManager.Instance.showUI(ScreenInfo.AlertSyncServer(TRY_TO_LEAVE_ROOM));
                    // Reuses the dRequest variable declared in the previous case; in C# that
                    // variable is in scope across the whole switch block.
                    dRequest = new DispatcherRequest("leave_room", (byte)4);
                    GCDispatcher.Instance.SendRequest(dRequest, onLeaveNewRoom);//join new room
                    break;
                case "HUD_PLAYER_PROFILE":
                    int seatIndex = ((PlayerProfileEvent)mEvent).pIndex;
                    RefreshTableInfo mTableInfo = RefreshTableInfo.Instance;
                    // The loop has no break, so every player whose seatIndex matches the tapped
                    // seat gets a player_info request.
                    foreach (PlayerInfo plInfo in mTableInfo.playersInfo.Values) {
                        if (seatIndex == plInfo.seatIndex) {
                            SendPlayerFriendInfoRequestFromRoom(plInfo.playerId);
                        }
                    }
                    break;
                case "SOUND_ACTION_EVENT":
                    // The HUD sound toggle only flips the flag, while the music toggle also calls
                    // AdjustMusic so the change applies at once.
                    C.isSound = !C.isSound;
                    break;
                case "MUSIC_ACTION_EVENT":
                    C.isMusic = !C.isMusic;
                    PokerInGameSound.AdjustMusic();
                    break;
            }
        }
        /// <summary>
        /// Requests another player's info for the profile popup, using byte 6 in place of the
        /// default.
        /// </summary>
        private void SendPlayerFriendInfoRequestFromRoom(string playerID) {
            DispatcherRequest dRequest;
            string request = JsonTags.GetOtherplayerInfoRequest(playerID).ToString();
            dRequest = new DispatcherRequest("player_info", request, (byte)6);
            GCDispatcher.Instance.SendRequest(dRequest);
        }
        /// <summary>
        /// Runs when leave_room completes. It logs the chips left in the hand, resets user values,
        /// destroys the table, hides the alert, returns from the HUD to the main screen and, if
        /// allowed, offers a video.
        /// </summary>
        private void onLeaveRoomDone() {
            CDebug.Sysouts.Log("User will loose " + UserInfo.Instance.totalAmountInCurrentHand);
            UserInfo.Instance.ResetValues();
            destroyPokerGame();
            UIManager.Instance.hideUI(ScreenInfo.AlertSyncServer(TRY_TO_LEAVE_ROOM));
            UIManager.Instance.toggleUI(ScreenInfo.PokerHud, ScreenInfo.MainScreen);
            if (C.canShowVideo) {
                UIManager.Instance.showUI(ScreenInfo.watchVideoInfo);
            }
        }
        /// <summary>
        /// Runs when leave_room completes on the join-new-table path. The flag makes the next
        /// SwitchView destroy the inner casino directly, because here it is created without a
        /// parent.
        /// </summary>
        private void onLeaveNewRoom() {
            destroyPokerGame();
            isLeaveNewRoom = true;
            UIManager.Instance.hideUI(ScreenInfo.AlertSyncServer(TRY_TO_LEAVE_ROOM));
            UIManager.Instance.toggleUI(ScreenInfo.PokerHud, ScreenInfo.PokerStakesInfo);
            // Reuses mirageInnerObj if it still exists, otherwise instantiates it, then activates
            // the hall camera on it.
            showResource(casinoMirageInner, ref this.mirageInnerObj);
            ((HallEventManager)mirageInnerObj.GetComponent("HallEventManager")).ActivateHallCamera();
        }
        /// <summary>
        /// FindGameObjectWithTag returns one object, so only a single tagged poker game is
        /// destroyed; none found means no action.
        /// </summary>
        private void destroyPokerGame() {
            GameObject game = GameObject.FindGameObjectWithTag("poker_game");
            if (game) {
                Destroy(game);
            }
        }

        //process on try agian button
        private void OnTryAgainButtonPressed(UIEvent mEvent) {
            // Closes the retry dialog and the HUD, removes the table, and shows the main screen
            // with the internet alert on top.
            switch (mEvent.Id) {
                case "try again":
                    UIManager.Instance.hideUI(ScreenInfo.TryAgainAlertDialog);
                    UIManager.Instance.hideUI(ScreenInfo.PokerHud);
                    destroyPokerGame();
                    UIManager.Instance.showUI(ScreenInfo.MainScreen);
                    UIManager.Instance.showUI(ScreenInfo.AlertInternet);
                    break;
            }
        }

        // For Leader Board Screen
        private void lbScreenEvent(UIEvent mEvent) {
            // ON_LEADERBOARD_ACTIVE has no action here.
            switch (mEvent.Id) {
                case "ON_LEADERBOARD_ACTIVE":
                    break;
                case "VISIT_CASINO_EVENT":
                    // Starts the casino entrance before hiding the leaderboard screen.
                    onVisitCasino();
                    UIManager.Instance.hideUI(ScreenInfo.LBScreen);
                    break;
                case "BACK_BTN_CLICK":
                    // Back destroys the outer casino created by CASH_GAME_EVENT before returning
                    // to the main screen.
                    hideResource(mirageOuterObj);
                    UIManager.Instance.toggleUI(ScreenInfo.LBScreen, ScreenInfo.MainScreen);
                    break;
            }
        }
        /// <summary>
        /// Needs the camera tagged spider_camera. OnDoorsOpen runs first, so the inner casino
        /// starts loading while the entrance animation trigger plays.
        /// </summary>
        private void onVisitCasino() {
            GameObject spiderCamera = GameObject.FindGameObjectWithTag("spider_camera");
            if (spiderCamera != null) {
                this.OnDoorsOpen();
                spiderCamera.GetComponent<Animator>().SetTrigger("casino_entrance");
                CDebug.Casino.Log("Visit To Casino Successfully :)");
            } else {
                CDebug.Error("No Visit Casino Game Object found .");
            }
        }
        /// <summary>
        /// Moves the camera to a fixed position and opens stakes selection. It does not null-check
        /// the tagged camera, unlike onVisitCasino.
        /// </summary>
        public void onVisitCasinoCompleted() {
            GameObject spiderCamera = GameObject.FindGameObjectWithTag("spider_camera");
            spiderCamera.transform.position = new Vector3(423f, 25f, 880f);
            UIManager.Instance.showUI(ScreenInfo.PokerStakesInfo);
        }
        /// <summary>
        /// Sends a global_ranking request built with no arguments.
        /// </summary>
        private void FetchGlobalLeaderBoard() {
            DispatcherRequest dRequest;
            string request = JsonTags.GetGlobalLeaderBoardRequest().ToString();
            dRequest = new DispatcherRequest("global_ranking", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }

        /// <summary>
        /// Main menu buttons; FREE_CHIPS and INVITE have no action here.
        /// </summary>
        private void mainScreenEvent(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "CASH_GAME_EVENT":
                    // The outer casino is created before the leaderboard appears, so OnDoorsOpen
                    // and DisableCasinoOuter have an object to work on.
                    showResource(casinoMirageOuter, ref mirageOuterObj);
                    UIManager.Instance.toggleUI(ScreenInfo.MainScreen, ScreenInfo.LBScreen);
                    UIManager.Instance.updateUI(ScreenInfo.GlobalLeaderBoardInfo);
                    break;
                case "SETTINGS_EVENT":
                    UIManager.Instance.showUI(ScreenInfo.SettingsInfo);
                    break;
                case "STORE_EVENT":
                    UIManager.Instance.showUI(ScreenInfo.StoreScreen(0));
                    break;
                case "EDIT_AVATAR":
                	UIManager.Instance.showUI(ScreenInfo.EditAvatarOutfitInfo(false));
                    EnableAvatarMannequin();
                    break;
                case "FREE_CHIPS":
                    break;
                case "INVITE":
                    break;
                case "FREE_SPIN":
                    UIManager.Instance.showUI(ScreenInfo.LevelUpScreen());
                    break;
                case "USER_PROFILE":
                    UIManager.Instance.showUI(ScreenInfo.OtherPlayerInfo());
                    break;
                case "ACHIEVEMENT":
                	UIManager.Instance.showUI(ScreenInfo.GetAllAchievementAndCollectableInfo);
                    break;
                // A finished daily spin timer asks the server to update the spin state.
                case "time complete":
                    this.PingServerToUpdateDailySpin();
                    break;
            }
        }

        private void PingServerToUpdateDailySpin() {
            DispatcherRequest dRequest;
            string request = JsonTags.GetPingServerToUpdateDailySpin().ToString();
            dRequest = new DispatcherRequest("claim_spin_reward_by_time", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }

        private void HandleSpinWillResult(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "spin event":
                    // The cast assumes an event with this Id is always a LevelUpSpinEvent carrying
                    // the amount the wheel landed on.
                    this.ClaimDailySpin(((LevelUpController.LevelUpSpinEvent)mEvent).DailySpinAmount);
                    break;
            }
        }
        /// <summary>
        /// The server identifies rewards by ID, so the spun amount is mapped to an ID first; an
        /// unknown amount sends -1.
        /// </summary>
        private void ClaimDailySpin(int amount) {
            DispatcherRequest dRequest;
            string request = JsonTags.GetRewardSpinClaimRequest(this.GetRewardSpinID(amount)).ToString();
            dRequest = new DispatcherRequest("claim_spin_reward", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }
        /// <summary>
        /// Linear search that returns the first match. Example: amounts {100, 500} with IDs {1, 2}
        /// give ID 2 for 500, while 250 logs an error and gives -1.
        /// </summary>
        private int GetRewardSpinID(int amount) {
            int size = RewardSpin.rewardSpinInfos.Length;
            for (int i = 0; i < size; i++) {
                if (RewardSpin.rewardSpinInfos[i].rewardAmount == amount) {
                    return RewardSpin.rewardSpinInfos[i].rewardID;
                }
            }
            CDebug.Error("ID not present in reward spin info");
            return -1;
        }
        /// <summary>
        /// Loads the inner casino asynchronously at a fixed position, parented under the outer
        /// casino with its world position kept. mirageInnerObj changes only when loading finishes,
        /// so reading it earlier gives the previous value.
        /// </summary>
        public void OnDoorsOpen() {
            showResourceAsynch(casinoMirageInner, new Vector3(452.5f, 20.5f, 880f), mirageOuterObj.transform, true);
        }//onDoorsOpen
        /// <summary>
        /// Removes only the child tagged casino_mirage_outer; the outer root, which still parents
        /// the inner casino, stays. Requires mirageOuterObj to exist.
        /// </summary>
        public void DisableCasinoOuter() {
            GameObject mirageOuter = mirageOuterObj.transform.GetTagChild("casino_mirage_outer").gameObject;
            mirageOuter.SetActive(false);
            hideResource(mirageOuter);
        }

        private void pokerStakeEvent(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "STAKES_SELECTION_EVENT":
                    // Joining happens only when an object tagged casino_hall exists; without it
                    // the selection is ignored and nothing is stored.
                    GameObject casinoHall = GameObject.FindGameObjectWithTag("casino_hall");
                    if (casinoHall != null) {
                        UserInfo userInfo = UserInfo.Instance;
                        StakesSelectionEvent csEvent = (StakesSelectionEvent)mEvent;
                        userInfo.selectedBuyIn = csEvent.buyinAmount;
                        // The minimum stake is cast to int, so any fractional part is dropped.
                        C.selectedMinStake = (int)csEvent.stakesInfo.stakesMin;
                        userInfo.selectedBuyInMin = csEvent.stakesInfo.buyInMin;
                        userInfo.selectedBuyInMax = csEvent.stakesInfo.buyInMax;
                        SendJoinRoomRequest();
                    }
                    break;
                case "stakes_dialog":
                    // Closing the stakes dialog returns to the main screen and destroys both
                    // casino objects.
                    UIManager.Instance.showUI(ScreenInfo.MainScreen);
                    hideResource(mirageOuterObj);
                    hideResource(mirageInnerObj);
                    break;
                case "store & free chips click event":
                    StoreAndFreeChipsClickEvent sfEvent = (StoreAndFreeChipsClickEvent)mEvent;
                    // Free chips plays an ad with the same result handling as the ad dialog.
                    if (sfEvent.whichBtn == WhichButton.FREE_CHIPS) {
                        ((UnityADManager)unityAdManager.GetComponent("UnityADManager")).ShowAd(HandleADResult);
                    } else if (sfEvent.whichBtn == WhichButton.STORE) {
                        // Store leaves stakes for the main screen, destroys the casino, then opens
                        // the store with type 0, so its back button returns to the main screen.
                        UIManager.Instance.toggleUI(ScreenInfo.PokerStakesInfo, ScreenInfo.MainScreen);
                        hideResource(mirageOuterObj);
                        hideResource(mirageInnerObj);
                        UIManager.Instance.showUI(ScreenInfo.StoreScreen(0));
                    }
                    break;
            }
        }
        /// <summary>
        /// Sends join_room with byte 3; SwitchView runs when it completes.
        /// </summary>
        public void SendJoinRoomRequest() {
            CDebug.GServer.Log("SEND JOIN ROOM REQUEST");
            DispatcherRequest dRequest = new DispatcherRequest("join_room", (byte)3);
            GCDispatcher.Instance.SendRequest(dRequest, SwitchView);
        }
        /// <summary>
        /// If the join flag is still false, the join is sent again, and each further failure
        /// repeats this.
        /// </summary>
        private void onJoinRoomDoneResponse() {
            if (!UserInfo.Instance.isJoinRoomDone) {
                CDebug.GServer.Log(" Join Room With Properties Fails");
                this.SendJoinRoomRequest();
            }
        }
        /// <summary>
        /// Sends ready_to_play with byte 5 and the same SwitchView callback as joining.
        /// </summary>
        public void PlayerOnSeat() {
            string request = JsonTags.GetReadyToPlayRequest().ToString();
            DispatcherRequest dRequest = new DispatcherRequest("ready_to_play", request, (byte)5);
            GCDispatcher.Instance.SendRequest(dRequest, SwitchView);
        }
        /// <summary>
        /// After onLeaveNewRoom the inner casino has no parent, so it is destroyed by itself.
        /// Otherwise it was parented under the outer casino by OnDoorsOpen, and destroying that
        /// parent removes both.
        /// </summary>
        private void SwitchView() {
            if (isLeaveNewRoom) {
                hideResource(mirageInnerObj);
                isLeaveNewRoom = false;
            } else {
                hideResource(mirageInnerObj.transform.parent.gameObject);
            }
            // The table is loaded synchronously from the path in PokerData; the instance is not
            // stored here.
            GameObject prefabPokerTable = Instantiate(Resources.Load<GameObject>(PokerData.Instance.pokerResourcePath));
        }

        //Rejoin Dialog Event Hanlder
        private void RejoinDialogEventHandler(UIEvent mEvent) {
            // Handles the rejoin dialog shown for an interrupted table.
            switch (mEvent.Id) {
                case "play":
                    // Rejoin sends the chosen buy-in with byte 7.
                    string request = JsonTags.GetRejoinTableRequest(((RejoinEvent)mEvent).buyinAmount).ToString();
                    DispatcherRequest dRequest = new DispatcherRequest("rejoin_table", request, (byte)7);
                    GCDispatcher.Instance.SendRequest(dRequest);
                    break;
                case "quit":
                    // Quit tears the table down locally first, then tells the server without
                    // waiting for a reply.
                    destroyPokerGame();
                    UIManager.Instance.updateUI(ScreenInfo.GetRejoinDialogVisibiltyInfo(false));
                    UIManager.Instance.toggleUI(ScreenInfo.PokerHud, ScreenInfo.MainScreen);
                    if (C.canShowVideo) {
                        UIManager.Instance.showUI(ScreenInfo.watchVideoInfo);
                    }
                    NotifyServerUserQuits();
                    break;
            }
        }
        /// <summary>
        /// Same leave_room request as the HUD paths, but with no completion callback.
        /// </summary>
        private void NotifyServerUserQuits() {
            DispatcherRequest dRequest = new DispatcherRequest("leave_room", (byte)4);
            GCDispatcher.Instance.SendRequest(dRequest);
        }
        // Use this for initialization
        void Start() {
            // Handlers are registered once, in this order.
            UIEventListener uListener = UIManager.Instance.eventListener;
            uListener.AddListener(mainScreenEvent);
            uListener.AddListener(lbScreenEvent);
            uListener.AddListener(pokerStakeEvent);
            uListener.AddListener(onHudEvent);//Poker Hud Event Listener
            uListener.AddListener(EditAvatarEvent);
            uListener.AddListener(HandleSpinWillResult);
            uListener.AddListener(SettingScreenEvents);
            uListener.AddListener(StoreTabEvent);
            uListener.AddListener(RejoinDialogEventHandler);
            uListener.AddListener(OnTryAgainButtonPressed);
            uListener.AddListener(StoreIABEvent);
            uListener.AddListener(ADDialogEvent);
            uListener.AddListener(UpdateDialogEventHandler);
        }

        /// <summary>
        /// The ref parameter lets the caller's field receive the new instance. Passing an existing
        /// or destroyed object changes the result: a live one is only reactivated, while a
        /// destroyed one compares equal to null and is loaded again.
        /// </summary>
        public void showResource(string resPath, ref GameObject resObj) {
            if (resObj == null) {
                GameObject resObjTemp = Resources.Load<GameObject>(resPath);
                resObj = Instantiate(resObjTemp);
            }
            resObj.SetActive(true);
        }

        /// <summary>
        /// Instantiation happens after the coroutine's load finishes; the callback then places,
        /// activates and parents the object and stores it as mirageInnerObj.
        /// </summary>
        public void showResourceAsynch(string resPath, Vector3 objPos, Transform objParent, bool objWorldPosStays) {
            StartCoroutine(LoadAsync(resPath, delegate(GameObject mObj) {
                mObj.transform.position = objPos;
                mObj.SetActive(true);
                mObj.transform.SetParent(objParent, objWorldPosStays);
                this.mirageInnerObj = mObj;
            }));
        }
        /// <summary>
        /// Polls once per frame end until the load is done, then instantiates the loaded asset and
        /// passes it to onComplete.
        /// </summary>
        internal IEnumerator LoadAsync(string resPath, Action<GameObject> onComplete) {
            ResourceRequest request = Resources.LoadAsync<GameObject>(resPath);
            while (!request.isDone) {
                yield return new WaitForEndOfFrame();
            }
            var temp = Instantiate(request.asset) as GameObject;
            onComplete(temp);
        }
        /// <summary>
        /// Deactivation hides the object at once because Destroy takes effect only at the end of
        /// the frame. Unused assets are unloaded even when resObj is null.
        /// </summary>
        public void hideResource(GameObject resObj) {
            if (resObj != null) {
                resObj.SetActive(false);
                Destroy(resObj);
            }
            Resources.UnloadUnusedAssets();
        }

        #region  Settings Dialog handling
        private void SettingScreenEvents(UIEvent mEvent) {
            // Every listener gets each event, so events that are not SettingEvent are ignored
            // here.
            if (!(mEvent is SettingEvent)) {
                return;
            }
            switch (((SettingEvent)mEvent).whichBtn) {
                // Back, rank and how-to-play have no action here.
                case BUTTON_CLICK_EVENT.back:

                    break;
                case BUTTON_CLICK_EVENT.handle_rank:

                    break;
                case BUTTON_CLICK_EVENT.how_to_play:

                    break;
                case BUTTON_CLICK_EVENT.logout:
                    HandleLoginLogout();
                    break;
                case BUTTON_CLICK_EVENT.music:
                    // Each toggle flips a flag in C, then refreshes the settings screen so it
                    // shows the new state.
                    C.isMusic = !C.isMusic;
                    UIManager.Instance.updateUI(ScreenInfo.SettingsInfo);
                    break;
                case BUTTON_CLICK_EVENT.sound:
                    C.isSound = !C.isSound;
                    UIManager.Instance.updateUI(ScreenInfo.SettingsInfo);
                    break;
                case BUTTON_CLICK_EVENT.vibrate:
                    C.isViberate = !C.isViberate;
                    UIManager.Instance.updateUI(ScreenInfo.SettingsInfo);
                    break;
            }
        }
        /// <summary>
        /// Clears the stored auth type and avatar info and signs out of FB if logged in. It then
        /// hides settings, swaps the main screen for the splash, and asks GameInitManager on this
        /// GameObject to contact the game server again.
        /// </summary>
        private void HandleLoginLogout() {
            UserInfo.Instance.registeredAuthType = string.Empty;
            UserInfo.Instance.playerInfo.avatarInfo.info = string.Empty;

            if (FB.IsLoggedIn) {
                //This will have issue if the user is registered through google email .
                FbUtil.SignOut();
                UserInfo.Instance.playerInfo.image = null;
            }

            UIManager uiManager = UIManager.Instance;

            uiManager.hideUI(ScreenInfo.SettingsInfo);
            uiManager.toggleUI(ScreenInfo.MainScreen, ScreenInfo.Splash);

            ((GameInitManager)base.gameObject.GetComponent("GameInitManager")).AgainRequestGameServer();
        }
        #endregion
        #region  Store Tabs
        private void StoreIABEvent(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "purchase_event":
                    Purchase p = ((PurchaseEvent)mEvent).Purchase;
                    // The purchase token and SKU are stored in C and sent to the server for
                    // verification.
                    C.IABToken = p.Token;
                    C.SKU_ID = p.Sku;
                    SendTokenVerificationRequest(p.Token, p.Sku);
                    break;
                case "back_btn_store":
                    // The store's screen type records where it was opened: 0 returns to the main
                    // screen, 1 to stakes selection, 2 to the avatar editor, which is rebuilt. Any
                    // other value only hides the store.
                    int screenType = ((StoreManager.StoreBackButtonClickEvent)mEvent).frmWhichScreen;
                    UIManager.Instance.hideUI(ScreenInfo.StoreScreen(screenType));
                    CDebug.Sysouts.Log("screen id : " + screenType);
                    if (screenType == 0) {
                        UIManager.Instance.showUI(ScreenInfo.MainScreen);
                    } else if (screenType == 1) {
                        UIManager.Instance.showUI(ScreenInfo.PokerStakesInfo);
                    } else if (screenType == 2) {
                        UIManager.Instance.showUI(ScreenInfo.EditAvatarOutfitInfo(false));
                        EnableAvatarMannequin();
                    }
                    break;
            }
        }
        /// <summary>
        /// Sends a verify_purchase request with the token and SKU.
        /// </summary>
        private void SendTokenVerificationRequest(string token, string sku) {
            DispatcherRequest dRequest;
            string request = JsonTags.GetIABVerifyPurchaseRequest(token, sku).ToString();
            dRequest = new DispatcherRequest("verify_purchase", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }
        /// <summary>
        /// The store's edit-avatar tab opens the editor the same way the main menu does.
        /// </summary>
        private void StoreTabEvent(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "edit your avtar":
                    UIManager.Instance.showUI(ScreenInfo.EditAvatarOutfitInfo(false));
                    EnableAvatarMannequin();
                    break;
            }
        }
        #endregion
        #region  Update Dialog Event Listener
        /// <summary>
        /// Only "install now" acts, sending update_bonus.
        /// </summary>
        private void UpdateDialogEventHandler(UIEvent mEvent) {
            switch (mEvent.Id) {
                case "install now":
                    UpdateBankRoll();
                    break;
            }
        }
        private static void UpdateBankRoll() {
            string request = JsonTags.GetUpdateBonusRequest().ToString();
            DispatcherRequest dRequest = new DispatcherRequest("update_bonus", request);
            GCDispatcher.Instance.SendRequest(dRequest);
        }
        #endregion
    }
}
