/*
 * Builds the data objects that UI screens and dialogs are opened or refreshed with, filling them
 * from shared singletons. UserInfo supplies the local player, ServerData the stakes and
 * leaderboard, RefreshTableInfo the current table, CasinoData dialog timing and C the settings.
 * Every property and method constructs a new object on each call, so the values are snapshots
 * taken at that moment. Most members only read state, but MyActionInfo may also send a
 * pre-selected action to the server. UserProfile is the shared header block reused by the main,
 * store, leaderboard and purchase screens.
 */
using DalreTro.UI;
using static DalreTro.UI.DropDown;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.ui;
using com.zalrenix.server.client;
using com.zalrenix.server.simplejson;
using System.Collections.Generic;
using UnityEngine;
using System;
using static DalreTro.UI.EditAvtar.EditAvtarManager;
using static DalreTro.UI.LevelUpController;
using static DalreTro.UI.StoreManager;
using com.zalrenix.dalretro.poker;

namespace com.zalrenix.dalretro.util
{
    /// <summary>
    /// Holds only static members and keeps no instance state.
    /// </summary>
    public struct ScreenInfo
    {
        public static SplashScreenInfo Splash
        {
            get
            {
                return new
                SplashScreenInfo();
            }
        }

        public static SignUpInfo SignUp
        {
            get
            {
                return new SignUpInfo();
            }
        }

        public static MainScreenInfo MainScreen
        {
            get
            {
                var pInfo = UserInfo.Instance.playerInfo;
                // Reuses UserProfile, so the header and the level, XP and spin counts all come
                // from the same player record.
                return new MainScreenInfo(UserProfile, pInfo.level, pInfo.xps, pInfo.spinsAvail, C.isMusic);
            }
        }

        public static UserProfileInfo UserProfile
        {
            get
            {
                PlayerInfo pInfo = UserInfo.Instance.playerInfo;
                // The cast to long drops any fractional part of bankRoll.
                return new UserProfileInfo(pInfo.image, pInfo.playerName, pInfo.levelName,
                    (long)UserInfo.Instance.playerInfo.bankRoll);
            }
        }

        public static StoreInfo StoreScreen(int whichScreen)
        {
            // whichScreen is passed through unchanged together with the player's offer flag.
            return new StoreInfo(UserProfile, UserInfo.Instance.playerInfo.isOffer, whichScreen);
        }
        
        public static StoreInfoUpdate StoreScreenUpdate()
        {
            return new StoreInfoUpdate(UserProfile);
        }

        public static LeaderboardInfo LBScreen
        {
            get
            {
                return new LeaderboardInfo(UserProfile);
            }
        }

        public static GuestNameInfo GuestName
        {
            get
            {
                return new GuestNameInfo();
            }
        }

        public static HudInfo PokerHud
        {
            get
            {
                return new HudInfo();
            }
        }

        public static StakesDialogInfo PokerStakesInfo
        {
            get
            {
                var pInfo = UserInfo.Instance.playerInfo;
                // The stakes list is rebuilt from ServerData on every access.
                return new StakesDialogInfo(getStakesList(), pInfo.level, (long)pInfo.bankRoll);
            }
        }

        /// <summary>
        /// Produces one entry per server stake, in server order. Buy-in limits are the big blind
        /// times the server's min and max multiples, cast to long so fractions are dropped; e.g. a
        /// big blind of 50 with multiples 20 and 100 gives 1000 and 5000.
        /// </summary>
        static IList<ChipsStakes> getStakesList()
        {
            IList<ChipsStakes> stkList = new List<ChipsStakes>();

            ServerData sData = ServerData.Instance;

            foreach (Stake stakes in sData.stakes)
            {
                long sB = (long)stakes.sB;
                long bb = (long)stakes.bB;
                long minBi = (long)(stakes.bB * sData.minBBMultiple);
                long maxBi = (long)(stakes.bB * sData.maxBBMultiple);

                ChipsStakes newStake = new ChipsStakes(sB, bb, minBi, maxBi);
                stkList.Add(newStake);
            }
            return stkList;
        }

        public static ProfileInfo MyProfileInfo(PlayerInfo pInfo)
        {
            var action = new PlayerAction(pInfo.action, (float)pInfo.actionMoney);
            return new ProfileInfo(pInfo.image, pInfo.seatIndex, pInfo.playerName, pInfo.playingMoney, action, false);
        }

        /// <summary>
        /// Action buttons are built only while it is the local player's turn, meaning timeLeft is
        /// above 0 and pInfo is the same object as the local record. In every other case the action
        /// array stays null.
        /// </summary>
        public static PlayerActionInfo MyActionInfo(PlayerInfo pInfo)
        {
            PlayerAction[] actions = null;
            UserInfo user = UserInfo.Instance;
            if (pInfo.timeLeft > 0 && pInfo == user.playerInfo)
            {
                // A pre-selected action counts only if it is non-empty and still among the actions
                // the server currently offers.
                bool isUnkn = string.IsNullOrEmpty(user.preSelectedAction);
                isUnkn = isUnkn || !user.playerInfo.actions.ContainsKey(user.preSelectedAction);

                if (isUnkn)
                {
                    // Without a usable pre-selection the player gets the full list of offered
                    // actions to choose from.
                    actions = getActionArray(pInfo);
                }
                else
                {
                    // With a valid pre-selection the move is sent at once with its current amount.
                    // The selection is then cleared so it fires only once, and actions stays null,
                    // so no buttons are shown for this turn.
                    float preActionBet = (float)user.playerInfo.actions[user.preSelectedAction];
                    string request = JsonTags.GetActionRequest(user.preSelectedAction, preActionBet).ToString();
                    GameClient.Instance.SendUpdatePeers(C.GetUtf8Bytes(request));
                    user.preSelectedAction = string.Empty;
                }
            }
            return new PlayerActionInfo(actions, pInfo.seatIndex, pInfo.timeLeft);
        }

        static PlayerAction[] getActionArray(PlayerInfo pInfo)
        {
            // The table's small blind is handed to every action as its minRaise value.
            float minRaise = (float)RefreshTableInfo.Instance.tableStake.sB;
            // The array is sized to the offered actions and filled in the dictionary's key
            // enumeration order.
            PlayerAction[] actions = new PlayerAction[pInfo.actions.Keys.Count];
            int iter = 0;
            foreach (var actionKey in pInfo.actions.Keys)
            {
                float bet = (float)pInfo.actions[actionKey];
                // left is the stack remaining after that bet; e.g. 500 in playing money and a bet
                // of 120 leaves 380.
                float left = (float)pInfo.playingMoney - bet;
                actions[iter++] = new PlayerAction(actionKey, bet, left, minRaise);
            }
            return actions;
        }

        public static PopupInfo ChatInfo(PlayerInfo pInfo)
        {
            // Chat Avtar Display player Avtar
            PopupInfo info = new PopupInfo(pInfo.chatMsg);
            // Only the local player's own picture is attached; for other seats dp keeps whatever
            // PopupInfo set.
            if (UserInfo.Instance.playerInfo == pInfo)
            {
                info.dp = pInfo.image;
            }
            return info;
        }

        public static CardInfo ShowCard(int seatIndex, int cardIndex, Sprite cardSprite)
        {
            return new CardInfo(seatIndex, cardIndex, cardSprite);
        }

        public static DealerMessageInfo DealerWinMsg
        {
            get
            {
                RefreshTableInfo tInfo = RefreshTableInfo.Instance;
                return new DealerMessageInfo(tInfo.winHandName);
            }
        }

        public static AlertDialogInfo AlertInternet
        {
            get
            {
                string dType = "Please Wait"; string content = "No Internet Connection";
                // Non-interactable alert using the casino's configured dialog delay; unlike the
                // alerts below it takes no id.
                return new AlertDialogInfo(content, dType, DialogType.NonInteractable, CasinoData.Instance.dialogDelayTime);
            }
        }

        public static AlertDialogInfo AlertServerConnection(string id)
        {
            string dType = "Please Wait"; string content = "Trying To Connect";
            // The caller's id is handed to the dialog along with the message and title.
            return new AlertDialogInfo(id, content, dType, DialogType.NonInteractable, CasinoData.Instance.dialogDelayTime);
        }

        public static AlertDialogInfo AlertLoadingData(string id)
        {
            string dType = "Please Wait"; string content = "Loading Data";
            return new AlertDialogInfo(id, content, dType, DialogType.NonInteractable, CasinoData.Instance.dialogDelayTime);
        }

        public static AlertDialogInfo AlertSyncServer(string id)
        {
            string dType = "Please Wait"; string content = "Syncing With Server";
            return new AlertDialogInfo(id, content, dType, DialogType.NonInteractable, CasinoData.Instance.dialogDelayTime);
        }

        public static ServerInfo rebootingServer
        {
            get
            {
                return new ServerInfo();
            }
        }

        public static TableInfo PotAmount(double potAmount)
        {
            return new TableInfo(potAmount); 
        }

        public static DropDownInfo DropDown(string title, string message)
        {
            return new DropDownInfo(title, message);
        }

        public static LevelUpInfo LevelUpScreen()
        {
            PlayerInfo pInfo = UserInfo.Instance.playerInfo;
            // Reward amounts are copied in the order of rewardSpinInfos, one per entry.
            int[] potAmt = new int[RewardSpin.rewardSpinInfos.Length];
            for (int i = 0; i < RewardSpin.rewardSpinInfos.Length; i++)
            {
                potAmt[i] = RewardSpin.rewardSpinInfos[i].rewardAmount;
            }
            return new LevelUpInfo(pInfo.level, pInfo.spinsAvail, potAmt, pInfo.xps, 100, pInfo.spinClaimTime);
        }

        public static LevelUpUpdateSpinCountInfo UpdateLevelUpScreen(int spinsAvail, long timeAvailable)
        {
            return new LevelUpUpdateSpinCountInfo(spinsAvail, timeAvailable);
        }

        public static UserProfileDialogInfo OtherPlayerInfo(JSONNode jRoot)
        {
            try
            {
                // The picture is taken from the profile image of the HUD's current seat index;
                // every other field is read from the JSON node.
                return new UserProfileDialogInfo(PlayerProfile.profileImgs[HudManager.seatIndex], (string)jRoot["name"], (string)jRoot["level_name"], jRoot["level"].AsInt, C.GetAchievementCompleted(jRoot), jRoot["bankroll"].AsDouble, jRoot["total_hands_won"].AsInt, jRoot["total_hands_lost"].AsInt, jRoot["max_chips_won"].AsDouble);
            }
            catch (Exception)
            {
                // If building with the seat picture throws, for example when the seat index is
                // outside profileImgs, the same JSON fields are read again with an empty Sprite in
                // place of the picture.
                return new UserProfileDialogInfo(new Sprite(), (string)jRoot["name"], (string)jRoot["level_name"], jRoot["level"].AsInt, C.GetAchievementCompleted(jRoot), jRoot["bankroll"].AsDouble, jRoot["total_hands_won"].AsInt, jRoot["total_hands_lost"].AsInt, jRoot["max_chips_won"].AsDouble);
            }
        }

        /// <summary>
        /// Fills the same dialog from the local player's stored record instead of a JSON reply.
        /// </summary>
        public static UserProfileDialogInfo OtherPlayerInfo()
        {
            PlayerInfo pInfo = UserInfo.Instance.playerInfo;
            IDictionary<string, bool> boolDict = C.GetAchievementCompleted(pInfo.milestonesIDs);
            return new UserProfileDialogInfo(pInfo.image, pInfo.playerName, pInfo.levelName, pInfo.level, boolDict, pInfo.bankRoll, pInfo.total_hands_won, pInfo.total_hands_lost, pInfo.max_chips_won);
        }

        public static EditAvatarOutfitInfo EditAvatarOutfitInfo(bool isPurchase)
        {
            CDebug.Sysouts.Log("isPurchase : " + isPurchase + " : " + UserInfo.Instance.playerInfo.avatarInfo.info);
            int avtarType = UserInfo.Instance.playerInfo.avatarInfo.typeIndex;
            // The dress, skin, cap or hair and glass or hair lists come from the character entry
            // for the player's current avatar type.
            AvatarCharacter character = AvatarArticles.Instance.avatarCharacters[avtarType];
            return new EditAvatarOutfitInfo(avtarType, UserInfo.Instance.playerInfo.avatarInfo.info, character.avatarDress, character.avatarSkin, character.avatarCapOrHairLong, character.avatarGlassOrHairShort, AvatarArticles.Instance.articlesOwned.ToArray(), isPurchase, UserProfile);
        }

        public static SettingInfo SettingsInfo
        {
            get
            {
                CDebug.Sysouts.Log("Sound : " + C.isSound);
                return new SettingInfo(UserInfo.Instance.playerInfo.image, UserInfo.Instance.playerInfo.playerName, new CheckBoxInfo(C.isViberate, C.isSound, C.isMusic), FB.IsLoggedIn);
            }
        }

        public static LeaderboardInfo GlobalLeaderBoardInfo
        {
            get
            {
                PlayerInfo pInfo = UserInfo.Instance.playerInfo;
                // The local row carries the auth id only when the registered auth type is "fb";
                // otherwise it carries an empty string.
                WorldRankInfo worldRank = new WorldRankInfo(new RankTabInfo(UserInfo.Instance.registeredAuthType == "fb" ? UserInfo.Instance.authId : string.Empty, UserInfo.Instance.playerInfo.image, pInfo.level, pInfo.playerName, pInfo.levelName, pInfo.bankRoll), GetRankTableInfo());
                return new LeaderboardInfo(worldRank, UserProfile);
            }
        }

        /// <summary>
        /// Copies the server leaderboard in list order, deriving each picture URL from the row's
        /// fbId.
        /// </summary>
        static RankTabInfo[] GetRankTableInfo()
        {
            var serverData = ServerData.Instance;
            int rankTotal = serverData.leaderBoardList.Count;
            var rankInfo = new RankTabInfo[rankTotal];
            for (int i = 0; i < rankTotal; i++)
            {
                var item = serverData.leaderBoardList[i];
                rankInfo[i] = new RankTabInfo(item.fbId, C.GetImageURL(item.fbId), item.rank, item.playerName, item.levelName, item.bankRoll);
            }
            return rankInfo;
        }

        public static RejoinDialogInfo GetRejoinDialogInfo(int remainingTime)
        {
            PlayerInfo playerInfo = UserInfo.Instance.playerInfo;
            // Combines the stake last selected in C with the player's level and bankroll and the
            // remaining time.
            return new RejoinDialogInfo(C.selectedMinStake, playerInfo.level, playerInfo.bankRoll, remainingTime);
        }

        public static RejoinDialogVisibilityInfo GetRejoinDialogVisibiltyInfo(bool isVisible)
        {
            return new RejoinDialogVisibilityInfo(isVisible);
        }

        public static PlayerStateInfo GetUserStateInfo
        {
            get
            {
                return new PlayerStateInfo(UserInfo.Instance.playerInfo.isActive);
            }
        }

        public static AlertDialogInfo TryAgainAlertDialog
        {
            get
            {
                string dType = "No Internet"; string content = "YOUR INTERNET IS NOT WORKING";
                return new AlertDialogInfo(content, dType, DialogType.NonInteractable, CasinoData.Instance.dialogDelayTime);
            }
        }

        public static ClearProfileInfo GetClearProfileInfo(int seatIndex)
        {
            return new ClearProfileInfo(seatIndex);
        }

        public static AchievementDialogInfo GetAllAchievementAndCollectableInfo
        {
            get
            {
                PlayerInfo pInfo = UserInfo.Instance.playerInfo;
                int i = 0;
                // Each dictionary's values are copied in its own enumeration order. cDescription
                // and cIds line up by index only as far as the two dictionaries enumerate in
                // matching order.
                string[] cDescription = new string[pInfo.collectablesDescription.Count];
                foreach (var item in pInfo.collectablesDescription)
                {
                    cDescription[i] = item.Value;
                    ++i;
                }
                i = 0; int[] cIds = new int[pInfo.collectablesIDs.Count];
                foreach (var item in pInfo.collectablesIDs)
                {
                    cIds[i] = item.Value;
                    ++i;
                }
                return new AchievementDialogInfo(cDescription, cIds, pInfo.milestonesIDs);
            }
        }

        public static PurchaseSuccessInfo IABPurchaseSuccessInfo(int value)
        {
            return new PurchaseSuccessInfo(value, UserProfile);
        }

        public static WatchVedioDialogInfo ADDialogInfo
        {
            get
            {
                return new WatchVedioDialogInfo();
            }
        }

        public static InsufficientChipsInfo GetInsufficientChipsInfo
        {
            get
            {
                return new InsufficientChipsInfo();
            }
        }

        public static FacebookLoginBonusInfo GetFBBonusDialogInfo
        {
            get
            {
                return new FacebookLoginBonusInfo();
            }
        }

        public static DisplayPicInfo GetDisplayPicInfo(PlayerInfo pInfo)
        {
            // The picture URL is built from the whole player record by C.GetImageURL.
            return new DisplayPicInfo(pInfo.fbID, pInfo.seatIndex, C.GetImageURL(pInfo));
        }

        public static SoundToggleInfo GetSoundToggleInfo
        {
            get
            {
                return new SoundToggleInfo(C.isSound, C.isMusic);
            }
        }

        public static WatchVedioDialogInfo watchVideoInfo
        {
            get
            {
                return new WatchVedioDialogInfo();
            }
        }

        public static UpgradeInfo GetUpdateDialogInfo(string link)
        {
            CDebug.Sysouts.Log("Link : " + link);
            return new UpgradeInfo(link);
        }
    }
}
