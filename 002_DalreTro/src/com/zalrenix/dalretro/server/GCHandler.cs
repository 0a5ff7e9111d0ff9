/*
 * Turns JSON responses from the game controller into updates of shared client state and UI.
 * HandleResponse is the single entry point: it checks the message, picks a handler by listener
 * kind, and then raises gCServerEvent with a response-type string that tells listeners what
 * changed. Zone responses update the local player, server data, rewards and avatar catalogues.
 * Join-room and notify messages for cash games go through HandleCashGameResponse, which drops any
 * message for another room before updating the RefreshTableInfo singleton. Every handler writes
 * into shared singletons or static fields before the event fires, and a few handlers chain
 * follow-up requests through GCDispatcher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.zalrenix.dalretro.poker;
using com.zalrenix.server.simplejson;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.ui;
using Avatar = DalreTro.UI.EditAvtar.EditAvtarManager;

namespace com.zalrenix.dalretro.server
{
    /// <summary>
    /// GCHande is used to handle the response from game controller.
    /// </summary>
    public class GCHandler : ResponseHandler
    {
        /// <summary>
        /// A concrete subclass of the generic UnityEvent, so the event below has a closed type that
        /// can be created with new and given string listeners.
        /// </summary>
        public class GCServerEvent<T> : UnityEngine.Events.UnityEvent<T> {};

        /// <summary>
        /// Orders leaderboard entries by ascending rank, so ranks 3, 1, 2 end up as 1, 2, 3.
        /// HandleGlobalLeaderBoard sorts with it. Entries with equal rank may come out in any
        /// order, because List.Sort is not stable.
        /// </summary>
        private static Comparison<LeaderBoardData> lbComparator = delegate(LeaderBoardData x, LeaderBoardData y) {
            return x.rank.CompareTo(y.rank);
        };

        /// <summary>
        /// This function is used for handling the responses from game controller
        /// acoording to the respective extendTypes.
        /// </summary>
        /// <param name="gcType">GC type.</param>
        /// <param name="respMsg">Response Message.</param>
        public static void HandleResponse(GCListener gcType, string respMsg)
        {
            // IsServerResponse comes from ResponseHandler. When it reports false the message is
            // dropped and no event is raised, so listeners never hear of it.
            JSONNode jRoot;
            if (!IsServerResponse(respMsg, out jRoot))
                return;

            //getting the extendType of the resposne message.
            string responseType = (string)jRoot["response_type"];

            // The response type starts as the root response_type. CONNECTION and ZONE replace it
            // with their handler's return value, JOIN_ROOM always reports "join_room" whatever the
            // room, and NOTIFY or any other listener kind keeps the original. Example: a zone
            // "what_is" message carrying table_stakes is announced as "table_stakes", not
            // "what_is".
            switch (gcType)
            {
                case GCListener.CONNECTION:
                    responseType = HandleConnectionResponse(jRoot);
                    break;
                case GCListener.ZONE:
                    responseType = HandleZoneResponse(jRoot);
                    break;
                case GCListener.JOIN_ROOM:
                    HandleJoinRoomResponse(jRoot);
                    responseType = "join_room";
                    break;
                case GCListener.NOTIFY:
                    HandleNotifyResponse(jRoot);
                    break;
            }
        
            // Raised only after the handler above has written its data, so a listener can read
            // UserInfo, RefreshTableInfo or ServerData for this message at once.
            gCServerEvent.Invoke(responseType);
        }

        /// <summary>
        /// This function handles the response for notify type/extend.
        /// </summary>
        /// <param name="jRoot">The root jsonnode containing key "room_name"</param>
        private static void HandleNotifyResponse(JSONNode jRoot)
        {
            // Only "cash_games" notifications change state. "sit_n_go", "all_claims" and any other
            // room name fall through untouched, though HandleResponse still raises the event for
            // them.
            string roomName = (string)jRoot["room_name"];

            switch (roomName)
            {
                case "cash_games":
                    HandleCashGameResponse(jRoot);
                    break;
                case "sit_n_go":
                    break;
                case "all_claims":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This function handles the response for join room type/extend.
        /// </summary>
        /// <param name="jRoot">The root jsonnode containing key "room_name"</param>
        private static void HandleJoinRoomResponse(JSONNode jRoot)
        {
            // Cash-game joins use the same per-event dispatch as notifications. Any other room
            // name is only logged, and HandleResponse still announces "join_room".
            string roomName = (string)jRoot["room_name"];

            switch (roomName)
            {
                case "cash_games":
                    HandleCashGameResponse(jRoot);
                    break;
                default:
                    CDebug.Poker.Msg("Handle Room Response in Defult Case " + roomName);
                    break;
            }
        }

        /// <summary>
        /// This function handles the response for zone type/extend.
        /// </summary>
        /// <param name="jRoot">The root jsonnode containing key "response_type"</param>
        /// <returns>response Type</returns>
        private static string HandleZoneResponse(JSONNode jRoot)
        {
            // Most zone cases return the response_type they came in with, and only "what_is" can
            // change it, through HandleWhatIs. Unknown types are logged as warnings and passed on
            // unchanged, so listeners still receive them.
            string responseType = (string)jRoot["response_type"];
            switch (responseType)
            {
                case "what_is":
                    // The cast requires the root to be a JSON object, because HandleWhatIs reads
                    // its key dictionary.
                    responseType = HandleWhatIs((JSONClass)jRoot);
                    break;
                case "products_catalog":
                    HandleStoreData(jRoot);
                    break;
                case "my_info":
                    HandleMyInfo(jRoot);
                    break;
                case "global_ranking":
                    HandleGlobalLeaderBoard(jRoot);
                    break;                
               case "get_user_data":
                    HandleGetUserData(jRoot);
                    break;
                case "set_user_data":
                    HandleSetUserData(jRoot);
                    break;
                case "all_claims":
                    HandleAllClaims(jRoot);
                    break;
                case "claiming":
                    HandleClaiming(jRoot);
                    break;
                case "player_info":
                    HandleOtherPlayersInfo(jRoot);
                    break;
                case "spin_rewards":
                    HandleRewardSpinInfo(jRoot);
                    break;
                case "claim_spin_reward":
                    HandleRewardSpinClaim(jRoot);
                    break;
                case "avatar_available_articles":
                    HandleAvatarAvailableArticles(jRoot);
                    break;
                case "avatar_owned_articles":
                    HandleAvatarArticleOwned(jRoot);
                    break;
                case "avatar_buy_articles":
                    HandleAvatarArticlePurchased(jRoot);
                    break;
                case "ad_reward":
                    HandleADReward(jRoot);
                    break;
                case "verify_purchase":
                    HandleIABVerification(jRoot);
                    break;
                case "claim_spin_reward_by_time":
                    HandleClaimSpinRewardByTime(jRoot);
                    break;
                case "update_inquiry":
                    HandleUpdateEnquiry(jRoot);
                    break;
                default:
                    CDebug.Warn(" Zone Response is not handeled yet " + responseType);
                    break;
            }
            return responseType;
        }

        /// <summary>
        /// Raised once per accepted message by HandleResponse, and on demand by InvokeResponse,
        /// with the response-type string. Subscribers use the string to learn which kind of data
        /// was just updated.
        /// </summary>
        public static GCServerEvent<string> gCServerEvent = new GCServerEvent<string>();


        /// <summary>
        /// This functions handles the connection response from the server.
        /// </summary>
        /// <param name="jRoot"> The root jsonnode containing the keys as auth_type, response_type.</param>
        /// <returns>The response type.</returns>
        private static string HandleConnectionResponse(JSONNode jRoot)
        {
            // Stores the registered auth type and the player id. Later handlers compare incoming
            // player_id values against this id to tell the local player from others at the table.
            var userInfo = UserInfo.Instance;
            userInfo.registeredAuthType = (string)jRoot["auth_type"];
            userInfo.playerInfo.playerId = (string)jRoot["player_id"];
            return (string)jRoot["response_type"];
        }

        #region Table Request

        /// <summary>
        /// This function handles the cash game responses.
        /// </summary>
        /// <param name="jRoot"> The root jsonnode containign the key as the response_type.</param>
        private static void HandleCashGameResponse(JSONNode jRoot)
        {
            // A message whose room_id differs from the room the player joined is dropped with a
            // warning. This keeps events from another table from overwriting the current table's
            // data.
            string serverRoomId = (string)jRoot["room_id"];
            string userRoomId = UserInfo.Instance.playerInfo.roomId;
            if (userRoomId != serverRoomId)
            {
                CDebug.Warn(serverRoomId + " Table Id not match with user Join table id " + userRoomId);
                return;
            }

            // Each table event type has its own handler. "player_info" reuses the zone handler
            // that opens another player's info screen.
            string responseType = (string)jRoot["response_type"];
            
            switch (responseType)
            {
                case "refresh_table":
                    HandleRefreshTable(jRoot);
                    break;
                case "user_joined":
                    HandleUserJoined(jRoot);
                    break;
                case "user_left":
                    HandleUserLeft(jRoot);
                    break;
                case "start_game":
                    HandleStartGame(jRoot);
                    break;
                case "user_chat":
                    HandleUserChat(jRoot);
                    break;
                case "dealer_action":
                    HandleDealerAction(jRoot);
                    break;
                case "player_action":
                    HandlePlayerAction(jRoot);
                    break;
                case "player_turn":
                    HandlePlayerTurn(jRoot);
                    break;
                case "kick_user":
                    HandleKickUser(jRoot);
                    break;
                case "game_over":
                    HandleGameOver(jRoot);
                    break;
                case "tournament_over":
                    HandleTournamentOver(jRoot);
                    break;
                case "ready_to_play":
                    HandleReadyToPlay(jRoot);
                    break;
                case "hand_over_result":
                    HandleHandOverResult(jRoot);
                    break;
                case "player_info":
                    HandleOtherPlayersInfo(jRoot);
                    break;
                case "rejoin_popup":
                    HandleRejoinPopUp(jRoot);
                    break;
                case "rejoin_table":
                    HandleRejoinTable(jRoot);
                    break;
                default:
                    CDebug.Warn( "Handle Notify Response In Defult Case " + responseType);
                    break;
            }
        }

        /// <summary>
        /// This functions handles the refresh_table response.
        /// </summary>
        /// <param name="jRoot">The root js containing the keysa as table_stake, community_card_array, seat_array, table_cost, room_id, table_color, pot_amount, current_bet, game_stage.
        /// </param>
        private static void HandleRefreshTable(JSONNode jRoot)
        {
            CDebug.Poker.Log(" Handle Refresh Table : ");

            // Clear runs before the instance is fetched, so every write below goes to the instance
            // that is current after clearing.
            RefreshTableInfo.Clear();

            RefreshTableInfo refreshInfo = RefreshTableInfo.Instance;

            refreshInfo.tableId = (string)jRoot["room_id"];
            refreshInfo.tableCost = jRoot["table_cost"].AsDouble;
            refreshInfo.tableColor = (string)jRoot["table_color"];
            // The blinds come from the nested table_stake object. For small_blind 50 and big_blind
            // 100 the stake becomes Stake(50, 100).
            var tableStake = (JSONClass)jRoot["table_stake"];
            var stakeNodes = tableStake.getDictionary();
            double sb = stakeNodes["small_blind"].AsDouble;
            double bb = stakeNodes["big_blind"].AsDouble;
            refreshInfo.tableStake = new Stake(sb, bb);
            // The player map is emptied before HandleUserJoined, whose Add calls rebuild it keyed
            // by player_index from this message's seat_array.
            refreshInfo.playersInfo.Clear();

            // Passing false skips the seatChart lookup, so seatIndex is not assigned while the map
            // is rebuilt. updateTableData then runs on the complete player set.
            HandleUserJoined(jRoot,false);

            refreshInfo.updateTableData();

            refreshInfo.potAmount = jRoot["pot_amount"].AsDouble;
            refreshInfo.currentBet = jRoot["current_bet"].AsDouble;

            refreshInfo.gameStage = (string)jRoot["game_stage"];

            // The board is replaced rather than appended, so it holds exactly the cards in
            // community_card_array, possibly none.
            refreshInfo.communityCards.Clear();
            var communityCards = jRoot["community_card_array"].AsArray.Childs;
            foreach (var card in communityCards)
            {
                refreshInfo.communityCards.Add((string)card);
            }

            // A second pass over the same seat_array sets isActive on the entries just added. It
            // relies on every listed player_index having been added by HandleUserJoined above.
            var seatsInfo = jRoot["seat_array"].AsArray.Childs;
            foreach (var seatInfo in seatsInfo)
            {
                var playerInfo = refreshInfo.playersInfo[seatInfo["player_index"].AsInt];
                playerInfo.isActive = seatInfo["is_active"].AsBool;
            }
        }

        /// <summary>
        /// This function handles the user joined response.
        /// </summary>
        /// <param name="jRoot">The root json containing the keys as player_id, player_index, seat_name, player_name, player_role, fb_id, last_action, last_action_amount, user_data, playing_money, time_left, card_array, possible_action_array.</param>
        private static void HandleUserJoined(JSONNode jRoot, bool isSeatChartPrepare = true)
        {
            CDebug.Poker.Log(" Handle User Joined : ");

            // Builds or refreshes a PlayerInfo for every entry in seat_array and adds it to
            // playersInfo under its player_index. It is called directly for "user_joined" and by
            // HandleRefreshTable with isSeatChartPrepare set to false.
            var userInfo = UserInfo.Instance;
            string userPlayerId = userInfo.playerInfo.playerId;

            RefreshTableInfo refInfo = RefreshTableInfo.Instance;
            var seatsInfo = jRoot["seat_array"].AsArray.Childs;
            foreach (var seatInfo in seatsInfo)
            {
                string pId = (string)seatInfo["player_id"];
                int pIndex = seatInfo["player_index"].AsInt;
                PlayerInfo pInfo = null;
                // The local player's seat reuses the existing UserInfo.playerInfo object, so the
                // table and the rest of the client share one instance. The root table_number is
                // reported to UserInfo at this point.
                if (userPlayerId == pId)
                {
                    pInfo = userInfo.playerInfo;
                    userInfo.OnTableNumberRecieved(jRoot["table_number"].AsInt);
                }
                else
                {
                    // Every other player gets a new PlayerInfo each time. Its image address is
                    // built from the HTTP scheme, the web server host in NetworkData and the
                    // seat's image_url path.
                    pInfo = PlayerInfo.New();
                    pInfo.imageURL = "http://" + NetworkData.Instance.webServerIP + (string)seatInfo["image_url"];
                }
                pInfo.playerId = pId;
                pInfo.playerIndex = pIndex;
                pInfo.seatName = (string)seatInfo["seat_name"];
                pInfo.playerName = (string)seatInfo["player_name"];
                pInfo.playerRole = (string)seatInfo["player_role"];
                pInfo.fbID = (string)seatInfo["fb_id"];
                pInfo.action = (string)seatInfo["last_action"];
                // A missing last_action becomes an empty string, so later code can compare the
                // action without a null check.
                pInfo.action = pInfo.action ?? string.Empty;
                pInfo.actionMoney = seatInfo["last_action_amount"].AsDouble;

                // Records this seat's index as the small or big blind when its seat name is "sb"
                // or "bb".
                SetInitPosition(pInfo);
                // Avatar data is optional. If reading user_data throws, a warning is logged, the
                // seat keeps its previous avatar values, and the rest of the seat setup continues.
                try
                {
                    JSONClass jsonClass = (JSONClass)seatInfo["user_data"];
                    var userDataNodes = jsonClass.getDictionary();
                    pInfo.avatarInfo.info = (string)userDataNodes["avatar_info"];
                    pInfo.avatarInfo.typeIndex = userDataNodes["avatar_type"].AsInt;
                }
                catch (Exception exception)
                {
                    CDebug.Warn( " Avatar Info Json Exception " + exception);
                }

                pInfo.playingMoney = seatInfo["playing_money"].AsDouble;
                pInfo.timeLeft = seatInfo["time_left"].AsFloat;


                // Cards are replaced, not merged, so the list matches this seat's card_array
                // exactly.
                pInfo.cards.Clear();
                var cards = seatInfo["card_array"].AsArray.Childs;
                foreach (var card in cards)
                {
                    pInfo.cards.Add((string)card);
                }

                // Possible actions are read only for the local player, and from the root
                // possible_action_array rather than the seat entry. If reading them throws, the
                // exception is logged and the seat is still added, but the actions list may be
                // empty or only partly filled.
                if (userPlayerId == pId)
                {
                    try
                    {
                        pInfo.actions.Clear();
                        var actionInfos = jRoot["possible_action_array"].AsArray.Childs;
                        foreach (var actionInfo in actionInfos)
                        {
                            string action = (string)actionInfo["action"];
                            double actionMoney = actionInfo["action_money"].AsDouble;
                            pInfo.actions.Add(action, actionMoney);
                        }
                    }
                    catch (Exception exception)
                    {
                        CDebug.Poker.Msg(" No Possible Action Array" + exception);
                    }
                }

                // seatIndex maps the server's player_index to a client seat through seatChart. The
                // lookup needs seatChart to already hold that index.
                if (isSeatChartPrepare)
                    pInfo.seatIndex = refInfo.seatChart[pInfo.playerIndex];

                // This uses Add rather than the indexer, so the caller must not already have an
                // entry for this player_index.
                refInfo.playersInfo.Add(pIndex, pInfo);
            }
        }

        /// <summary>
        /// This function handles the user left response.
        /// </summary>
        /// <param name="jRoot">The root json containing the keys as player_id, playing_money, player_index, player_name.</param>
        private static void HandleUserLeft(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle User left");

            RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;

            // The left list is cleared on each message, so afterwards it holds only the players
            // named in this message.
            refreshTableInfo.playerLeftList.Clear();
            var seatsInfo = jRoot["seat_array"].AsArray.Childs;

            // Each listed player's PlayerInfo is updated with the final id, name and chips, then
            // moved from playersInfo into playerLeftList. The indexer lookup requires every listed
            // index to be seated.
            foreach (var seatInfo in seatsInfo)
            {
                int playerIndex = seatInfo["player_index"].AsInt;
                PlayerInfo leftPlayer = refreshTableInfo.playersInfo[playerIndex];
                leftPlayer.playerId = (string)seatInfo["player_id"];
                leftPlayer.playerName = (string)seatInfo["player_name"];
                leftPlayer.playingMoney = seatInfo["playing_money"].AsDouble;
                refreshTableInfo.playerLeftList.Add(leftPlayer);
                refreshTableInfo.playersInfo.Remove(playerIndex);
            }
        }

        /// <summary>
        /// This function handles the start game response.
        /// </summary>
        /// <param name="jRoot">The root json containg the keys as table_stake[small_blind, big_blind], seat_array[player_id, player_index, playing_money, seat_name]</param>
        private static void HandleStartGame(JSONNode jRoot)
        {
            CDebug.Poker.Log(" Handle Start Game : ");
            // Starts a new hand on the existing seat map. The blinds are reread, and each listed
            // seat already in playersInfo has its last action cleared and its id, chips, seat name
            // and active flag refreshed. Seats not in playersInfo are skipped, so no player is
            // added here.
            RefreshTableInfo refInfo = RefreshTableInfo.Instance;
            var tableStake = (JSONClass)jRoot["table_stake"];
            var stakeNodes = tableStake.getDictionary();
            double sb = stakeNodes["small_blind"].AsDouble;
            double bb = stakeNodes["big_blind"].AsDouble;
            refInfo.tableStake = new Stake(sb, bb);
            var seatsInfo = jRoot["seat_array"].AsArray.Childs;
            foreach (var seatInfo in seatsInfo)
            {
                int playerIndex = seatInfo["player_index"].AsInt;
                if (refInfo.playersInfo.ContainsKey(playerIndex))
                {
                    PlayerInfo playerInfo = refInfo.playersInfo[playerIndex];
                    playerInfo.action = String.Empty;
                    playerInfo.playerId = (string)seatInfo["player_id"];
                    playerInfo.playingMoney = seatInfo["playing_money"].AsDouble;
                    playerInfo.seatName = (string)seatInfo["seat_name"];
                    playerInfo.isActive = seatInfo["is_active"].AsBool;
                    // The sb and bb indexes are re-evaluated from the seat names sent for this
                    // hand.
                    SetInitPosition(playerInfo);
                }
            }
        }

        /// <summary>
        /// This function sets the sb and bb player index,
        /// </summary>
        /// <param name="pInfo">PlayerInfo present On Notify .</param>
        private static void SetInitPosition(PlayerInfo pInfo)
        {
            // Only the seat names "sb" and "bb" change state. Any other name leaves both indexes
            // untouched, so each keeps its last value until a later seat with that name arrives.
            var refInfo = RefreshTableInfo.Instance;
            switch (pInfo.seatName)
            {
                case "sb":
                    refInfo.sbPlayerIndex = pInfo.playerIndex;
                    break;
                case "bb":
                    refInfo.bbPlayerIndex = pInfo.playerIndex;
                    break;
            }
        }

        /// <summary>
        /// This functions handles the user chat response.
        /// </summary>
        /// <param name="jRoot">The root js containing the keys as chat_msg, player_index.</param>
        private static void HandleUserChat(JSONNode jRoot)
        {
            // The message replaces any earlier chat text stored on the sender's PlayerInfo. The
            // player_index must already be seated for the lookup to succeed.
            var refInfo = RefreshTableInfo.Instance;
            string chatMsg = (string)jRoot["chat_msg"];
            int playerIndex = jRoot["player_index"].AsInt;
            var playerInfo = refInfo.playersInfo[playerIndex];
            playerInfo.chatMsg = chatMsg;
        }

        /// <summary>
        /// This functions handles the dealer action response.
        /// </summary>
        /// <param name="jRoot">The root json containg the keys as action, seat_array[player_id, player_index, card_array[card], ]
        /// </param>
        private static void HandleDealerAction(JSONNode jRoot)
        {
            CDebug.Poker.Log(" Handle Dealer Action : ");
            var refInfo = RefreshTableInfo.Instance;
            string action = (string)jRoot["action"];
            // The dealer action is stored before the switch, so even an action value with no case
            // is recorded in RefreshTableInfo.
            refInfo.dealerAction = action;
            switch (action)
            {
                case "hole_cards":
                    {
                        // Hole cards replace the cards of each seat already in playersInfo. Seats
                        // that are not present are skipped.
                        var seatsInfo = jRoot["seat_array"].AsArray.Childs;
                        foreach (var seatInfo in seatsInfo)
                        {
                            int playerIndex = seatInfo["player_index"].AsInt;
                            if (refInfo.playersInfo.ContainsKey(playerIndex))
                            {
                                var playerInfo = refInfo.playersInfo[playerIndex];
                                playerInfo.playerId = (string)seatInfo["player_id"];
                                playerInfo.cards.Clear();
                                var cards = seatInfo["card_array"].AsArray.Childs;
                                foreach (var card in cards)
                                {
                                    playerInfo.cards.Add((string)card);
                                }
                            }
                        }
                    }
                    break;
                case "show_community_cards":
                    {
                        // The community cards are replaced as a whole, so each message must carry
                        // the full board, not only the new cards. Example: a message with three
                        // cards arriving after one with none leaves exactly those three.
                        refInfo.communityCards.Clear();
                        var cards = jRoot["card_array"].AsArray.Childs;
                        foreach (var card in cards)
                        {
                            refInfo.communityCards.Add((string)card);
                        }
                    }
                    break;
                case "show_cards":
                    {
                        // Reveals one player's cards together with the hand name and rank, and
                        // marks that player as targetPlayerIndex.
                        int playerIndex = jRoot["player_index"].AsInt;
                        var cards = jRoot["card_array"].AsArray.Childs;
                        var playerInfo = refInfo.playersInfo[playerIndex];
                        playerInfo.playerId = (string)jRoot["player_id"];
                        playerInfo.gameResult.handName = (string)jRoot["hand_name"];
                        playerInfo.gameResult.handRank = jRoot["hand_rank"].AsInt;
                        refInfo.targetPlayerIndex = playerIndex;
                        playerInfo.cards.Clear();
                        foreach (var card in cards)
                        {
                            playerInfo.cards.Add((string)card);
                        }
                    }
                    break;
            
                default:
                    CDebug.Warn( " Dealer Action is not Handled " + action);
                    break;
            }
        }

        /// <summary>
        /// This functions handles theplayer action response.
        /// </summary>
        /// <param name="jRoot">The root json containgh the keys as player_index, player_id, action, action_money, playing_money.</param>
        private static void HandlePlayerAction(JSONNode jRoot)
        {
            CDebug.Poker.Log(" Handle Player Action ");
            // Applies one player's completed action. The timer is set to 0, the action and amounts
            // are updated, and targetPlayerIndex points at that player.
            int playerIndex = jRoot["player_index"].AsInt;
            RefreshTableInfo refInfo = RefreshTableInfo.Instance;
            var playerInfo = refInfo.playersInfo[playerIndex];
            playerInfo.timeLeft = 0;
            playerInfo.playerId = (string)jRoot["player_id"];
            playerInfo.action = (string)jRoot["action"];
            playerInfo.actionMoney = jRoot["action_money"].AsDouble;
            playerInfo.playingMoney = jRoot["playing_money"].AsDouble;

            // Only the local player's amounts accumulate. Two actions of 100 and 300 bring
            // totalAmountInCurrentHand to 400, until HandleGameOver resets it to 0.
            if (playerInfo.playerId == UserInfo.Instance.playerInfo.playerId)
            {
                UserInfo.Instance.totalAmountInCurrentHand += playerInfo.actionMoney;
            }
            refInfo.targetPlayerIndex = playerIndex;
        }

        /// <summary>
        /// This functions handles the player_turn response.
        /// </summary>
        /// <param name="jRoot">The root json containg the keys as player_index, player_id, time_left, action, action_money, current_bet, pot_amount.</param>
        private static void HandlePlayerTurn(JSONNode jRoot)
        {
            CDebug.Poker.Log(" Handle Player Turn ");
            // Marks whose turn it is. The player's previous action and amount are wiped, the timer
            // is set from time_left, and the table's current bet and pot are updated.
            int playerIndex = jRoot["player_index"].AsInt;
            RefreshTableInfo refInfo = RefreshTableInfo.Instance;
            var playerInfo = refInfo.playersInfo[playerIndex];
            playerInfo.playerId = (string)jRoot["player_id"];
            playerInfo.timeLeft = jRoot["time_left"].AsFloat;
            playerInfo.action = String.Empty;
            playerInfo.actionMoney = 0.0;
            refInfo.currentBet = jRoot["current_bet"].AsDouble;
            refInfo.potAmount = jRoot["pot_amount"].AsDouble;
            refInfo.targetPlayerIndex = playerIndex;

            // Only the local player's turn refills the action list, which is cleared first so it
            // holds exactly this turn's choices and amounts.
            if (UserInfo.Instance.playerInfo.playerId == playerInfo.playerId)
            {
                playerInfo.actions.Clear();
                var actionInfos = jRoot["possible_action_array"].AsArray.Childs;
                foreach (var actionInfo in actionInfos)
                {
                    string action = (string)actionInfo["action"];
                    double actionMoney = actionInfo["action_money"].AsDouble;
                    playerInfo.actions.Add(action, actionMoney);
                }
            }
        }

        /// <summary>
        /// This functions handles the game over response.
        /// </summary>
        /// <param name="jRoot">The root json containg the keys as pot_amount, seat_array[player_id, player_index, playing_money, game_result, hand_rank, hand_name, payout]</param>
        private static void HandleGameOver(JSONNode jRoot)
        {
            CDebug.Poker.Log(" Handle Game Over : ");

            // Settles the hand by storing the pot, each seated player's chips, and a GameResult
            // built from game_result, hand_rank, hand_name and payout. Seats not in playersInfo
            // are skipped.
            RefreshTableInfo refInfo = RefreshTableInfo.Instance;
            refInfo.potAmount = jRoot["pot_amount"].AsDouble;

            var seatsInfo = jRoot["seat_array"].AsArray.Childs;
            foreach (var seatInfo in seatsInfo)
            {
                int playerIndex = seatInfo["player_index"].AsInt;
                if (refInfo.playersInfo.ContainsKey(playerIndex))
                {
                    PlayerInfo playerInfo = refInfo.playersInfo[playerIndex];
                    playerInfo.playerId = (string)seatInfo["player_id"];
                    playerInfo.playingMoney = seatInfo["playing_money"].AsDouble;

                    string result = (string)seatInfo["game_result"];
                    int rank = seatInfo["hand_rank"].AsInt;
                    string name = (string)seatInfo["hand_name"];
                    double payout = seatInfo["payout"].AsDouble;
                    playerInfo.gameResult = new GameResult(rank, result, name, payout);
                    // Each winning seat overwrites winHandName, so with several winners it holds
                    // the hand name of the last winner in seat_array order.
                    if (playerInfo.gameResult.isWin)
                    {
                        refInfo.winHandName = name;
                    }
                }
            }
            // Reset after every game over, so that the next hand's accumulation in
            // HandlePlayerAction starts from zero.
            UserInfo.Instance.totalAmountInCurrentHand = 0.0;
        }

        /// <summary>
        /// Removes players the server kicked and fills playerLeftList with them, in the same way as
        /// HandleUserLeft. The difference is that an index not present in playersInfo is skipped
        /// instead of looked up.
        /// </summary>
        private static void HandleKickUser(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle Kick User : " + jRoot.ToString());

            RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;

            refreshTableInfo.playerLeftList.Clear();
            var seatsInfo = jRoot["seat_array"].AsArray.Childs;

            foreach (var seatInfo in seatsInfo)
            {
                int playerIndex = seatInfo["player_index"].AsInt;
                if (refreshTableInfo.playersInfo.ContainsKey(playerIndex))
                {
                    PlayerInfo leftPlayer = refreshTableInfo.playersInfo[playerIndex];
                    leftPlayer.playerId = (string)seatInfo["player_id"];
                    leftPlayer.playerName = (string)seatInfo["player_name"];
                    leftPlayer.playingMoney = seatInfo["playing_money"].AsDouble;
                    refreshTableInfo.playerLeftList.Add(leftPlayer);
                    refreshTableInfo.playersInfo.Remove(playerIndex);
                }
            }
        }

        /// <summary>
        /// Only logs. Table state stays unchanged, and HandleResponse still raises the event with
        /// "tournament_over".
        /// </summary>
        private static void HandleTournamentOver(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle Tournament Offer. ");
        }

        /// <summary>
        /// Only logs. Listeners still receive the event with "ready_to_play".
        /// </summary>
        private static void HandleReadyToPlay(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle Ready TO Play. ");
        }

        /// <summary>
        /// Runs at the end of each hand in a fixed order: milestone drop-downs first, then
        /// collectable drop-downs, then the local player's level, XP and chip totals.
        /// </summary>
        private static void HandleHandOverResult(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle Hand Over Result");

            HandleMilestone(jRoot);
            HandleCollectables(jRoot);
            HandleUpdatedPlayerInfo(jRoot);            
        }

        /// <summary>
        /// Shows one drop-down per code in milestones_achieved for which the returned description
        /// is non-null. Codes that give null are skipped without any message.
        /// </summary>
        private static void HandleMilestone(JSONNode jRoot)
        {
            JSONArray milestoneAchieved = jRoot["milestones_achieved"].AsArray;
            var achievedArray = milestoneAchieved.Childs;
            foreach (var milestone in achievedArray)
            {
                string milestoneDescription = C.GetAchievementDescription((string)milestone);
                if (milestoneDescription != null)
                {
                    DalreTro.UI.UIManager.Instance.showUI(
                        ScreenInfo.DropDown("Milestone Completed", milestoneDescription));
                }
            }
        }

        /// <summary>
        /// Descriptions come from playerInfo.collectablesDescription, which a what_is response
        /// fills. A code missing there leaves the description null, so no drop-down appears for it.
        /// </summary>
        private static void HandleCollectables(JSONNode jRoot)
        {
            JSONArray collectablesAchieved = jRoot["collectables_achieved"].AsArray;
            var achievedArray = collectablesAchieved.Childs;
            foreach (var collectable in achievedArray)
            {
                string collectableDescription;
                UserInfo.Instance.playerInfo.collectablesDescription.TryGetValue((string)collectable, out collectableDescription);
                CDebug.Sysouts.Log("Collectable : collectable : " + (string)collectable + " description : " + collectableDescription);
                if (collectableDescription != null)
                {
                    DalreTro.UI.UIManager.Instance.showUI(
                        ScreenInfo.DropDown("Collectable Earned", collectableDescription));
                }
            }
        }

        /// <summary>
        /// Level name, XP and level are overwritten with the values sent, while the chip totals
        /// accumulate. With amount 500, is_credited true adds 500 to totalChipsWon and false adds
        /// 500 to totalChipsLost.
        /// </summary>
        private static void HandleUpdatedPlayerInfo(JSONNode jRoot)
        {
            UserInfo userInfo = UserInfo.Instance;
            PlayerInfo playerInfo = userInfo.playerInfo;

            playerInfo.levelName = (string)jRoot["level_name"];
            playerInfo.xps = jRoot["xps"].AsInt;
            playerInfo.level = jRoot["level"].AsInt;
            var isCredited = jRoot["is_credited"].AsBool;
            if (isCredited)
            {
                userInfo.totalChipsWon += jRoot["amount"].AsDouble;
            }
            else if (!isCredited)
            {
                userInfo.totalChipsLost += jRoot["amount"].AsDouble;
            }
        }

        /// <summary>
        /// Looks for the local player in seat_array with a case-insensitive id match. The first
        /// match sets the bankroll, opens the rejoin dialog with wait_time, and ends the scan. If
        /// no entry matches, nothing changes.
        /// </summary>
        private static void HandleRejoinPopUp(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle Rejoin PopUp : ");
            var playersInfo = jRoot["seat_array"].AsArray.Childs;
            foreach (var playerInfo in playersInfo)
            {
                if (UserInfo.Instance.playerInfo.playerId.Equals((string)playerInfo["player_id"], StringComparison.OrdinalIgnoreCase))
                {
                    UserInfo.Instance.playerInfo.bankRoll = playerInfo["bankroll"].AsDouble;
                    DalreTro.UI.UIManager.Instance.showUI(ScreenInfo.GetRejoinDialogInfo(playerInfo["wait_time"].AsInt));
                    return;
                }
            }
        }

        /// <summary>
        /// Status code 0 hides the rejoin dialog. Any other code leaves the dialog as it is.
        /// </summary>
        private static void HandleRejoinTable(JSONNode jRoot)
        {
            CDebug.Poker.Log("Handle Rejoin Table : ");
            if (jRoot[JsonTags.STATUS_CODE].AsInt == 0)
            {
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.GetRejoinDialogVisibiltyInfo(false));
            }
        }

        #endregion



        #region Tournament Request

        #endregion

        #region Zone Request


        /// <summary>
        /// Lets other code raise the same event as HandleResponse, with any response-type string
        /// and without a server message.
        /// </summary>
        public static void InvokeResponse(string responseType)
        {
            gCServerEvent.Invoke(responseType);
        }

        /// <summary>
        /// This function handles the what is response and tells which data it carried.
        /// </summary>
        /// <param name="jRoot">The root js containing table_stakes, milestones_description or collectable_description.</param>
        /// <returns>The type of the data handled.</returns>
        private static string HandleWhatIs(JSONClass jRoot)
        {
            // Checks the keys in a fixed order, and the first one present decides: table_stakes,
            // then milestones_description, then collectable_description. A message with none of
            // them changes nothing and keeps the type "what_is". The returned string becomes the
            // event value in HandleResponse.
            CDebug.GServer.Log(" Handle What Is ");
            var whatIsNodes = jRoot.getDictionary();
            if (whatIsNodes.ContainsKey("table_stakes"))
            {
                // Only the table_stakes sub-node is passed on. The milestone and collectable
                // handlers receive the root, because each reads its own keys from it.
                HandleTableStakes(jRoot["table_stakes"]);
                return "table_stakes";
            }
            if (whatIsNodes.ContainsKey("milestones_description"))
            {
                // Both milestone maps are read from the same message, so milestones_name has to
                // arrive together with milestones_description.
                HandleMilestoneDescription(jRoot);
                HandleMilestoneNames(jRoot);
                return "milestone_codes";
            }
            if (whatIsNodes.ContainsKey("collectable_description"))
            {
                HandleCollectablesDescription(jRoot);
                return "collectable_codes";
            }
            return "what_is";
        }

        /// <summary>
        /// This function stores the descriptions of the milestones.
        /// </summary>
        /// <param name="jRoot">The root js containing the key milestones_description.</param>
        private static void HandleMilestoneDescription(JSONNode jRoot)
        {
            CDebug.GServer.Log(" Handle Milestone Description : ");
            // The code-to-description map is replaced by a fresh dictionary, so codes absent from
            // this message are dropped.
            PlayerInfo playerInfo = UserInfo.Instance.playerInfo;

            var milestoneDescriptions = jRoot["milestones_description"].AsObject;
            var descriptionNodes = milestoneDescriptions.getDictionary();
            playerInfo.milestonesDescription = new Dictionary<string, string>();

            foreach (var milestoneCode in descriptionNodes.Keys)
            {
                string description = (string)descriptionNodes[milestoneCode];
                playerInfo.milestonesDescription.Add(milestoneCode, description);
            }
        }

        /// <summary>
        /// This function stores the names of the milestones.
        /// </summary>
        /// <param name="jRoot">The root js containing the key milestones_name.</param>
        private static void HandleMilestoneNames(JSONNode jRoot)
        {
            CDebug.GServer.Log(" Handle Milestone Name");
            // Uses the same replacement pattern for milestone names, read from milestones_name.
            PlayerInfo playerInfo = UserInfo.Instance.playerInfo;

            var milestoneNames = jRoot["milestones_name"].AsObject;
            var nameNodes = milestoneNames.getDictionary();
            playerInfo.milestonesNames = new Dictionary<string, string>();

            foreach (var milestoneCode in nameNodes.Keys)
            {
                string milestoneName = (string)nameNodes[milestoneCode];
                playerInfo.milestonesNames.Add(milestoneCode, milestoneName);
            }
        }

        /// <summary>
        /// This function stores the descriptions of the collectables.
        /// </summary>
        /// <param name="jRoot">The root js containing the key collectable_description.</param>
        private static void HandleCollectablesDescription(JSONNode jRoot)
        {
            CDebug.GServer.Log(" Handle Collectables Description");
            // Rebuilds the map that HandleCollectables looks codes up in. It is replaced, not
            // merged, so old codes are dropped.
            PlayerInfo playerInfo = UserInfo.Instance.playerInfo;

            var collectableDescriptions = jRoot["collectable_description"].AsObject;
            var descriptionNodes = collectableDescriptions.getDictionary();
            playerInfo.collectablesDescription = new Dictionary<string, string>();

            foreach (var collectableCode in descriptionNodes.Keys)
            {
                string description = (string)descriptionNodes[collectableCode];
                playerInfo.collectablesDescription.Add(collectableCode, description);
            }
        }

        /// <summary>
        /// This function stores the table stakes.
        /// </summary>
        /// <param name="jRoot">The js containing the keys as min_bb_multiple, max_bb_multiple, stake_values[small_blind, big_blind].</param>
        private static void HandleTableStakes(JSONNode jRoot)
        {
            CDebug.GServer.Log(" Handle Table Stakes ");
            // Rebuilds the stake list from scratch, along with the allowed big-blind multiples.
            // Each stake_values entry becomes one Stake in server order. Example: entries with
            // blinds 10/20 and 50/100 give two stakes in that order.
            ServerData serverData = ServerData.Instance;
            serverData.stakes.Clear();
            serverData.minBBMultiple = jRoot["min_bb_multiple"].AsInt;
            serverData.maxBBMultiple = jRoot["max_bb_multiple"].AsInt;

            JSONArray stakeValues = jRoot["stake_values"].AsArray;
            foreach (JSONNode stakeValue in stakeValues)
            {
                long sb = stakeValue["small_blind"].AsLong;
                long bb = stakeValue["big_blind"].AsLong;
                serverData.stakes.Add(new Stake(sb, bb));
            }
        }

        #region Client Handlers

        #endregion
        /// <summary>
        /// This function handles the store data. 
        /// </summary>
        /// <param name="jRoot">The root js containing the keys as response_type.</param>
        private static void HandleStoreData(JSONNode jRoot)
        {
            // Only logs. Nothing from the catalogue is stored here, and listeners are told
            // "products_catalog".
            CDebug.GServer.Log(" Handle Store Data ");
        }

        /// <summary>
        /// This function handles the my info response.
        /// </summary>
        /// <param name="jRoot">The root json containing the keys as player_id, name. badge, level_name, xps, level, nos_claims, currency
        /// </param>
        private static void HandleMyInfo(JSONNode jRoot)
        {
            CDebug.GServer.Log(" Handle My Info ");

            // Overwrites the local player's profile fields from the my_info reply. RequestMyInfo
            // sends the request that produces this reply.
            PlayerInfo playerInfo = UserInfo.Instance.playerInfo;

            playerInfo.playerName = (string)jRoot["name"];
            playerInfo.badge = (string)jRoot["badge"];
            playerInfo.levelName = (string)jRoot["level_name"];
            playerInfo.xps = jRoot["xps"].AsInt;
            playerInfo.level = jRoot["level"].AsInt;
            playerInfo.spinsAvail = jRoot["free_spin_count"].AsInt;
            playerInfo.spinClaimTime = jRoot["spin_claim_time"].AsLong;
            playerInfo.bankRoll = jRoot["bankroll"].AsDouble;
            playerInfo.max_chips_won = jRoot["max_chips_won"].AsDouble;
            playerInfo.total_hands_won = jRoot["total_hands_won"].AsInt;
            playerInfo.total_hands_lost = jRoot["total_hands_lost"].AsInt;
            // offer 0 maps to false, and any other number maps to true.
            playerInfo.isOffer = jRoot["offer"].AsInt == 0 ? false : true;

            // The milestone and collectable maps are replaced with new dictionaries. They hold a
            // flag per milestone code and a count per collectable code.
            var milestoneIds = jRoot["milestones"].AsObject;
            var milestoneNodes = milestoneIds.getDictionary();
            playerInfo.milestonesIDs = new Dictionary<string, bool>();

            foreach (var COllectableName in milestoneNodes.Keys)
            {
                bool count = milestoneNodes[COllectableName].AsBool;
                playerInfo.milestonesIDs.Add(COllectableName, count);
            }

            var collectableIds = jRoot["collectables"].AsObject;
            var collectableNodes = collectableIds.getDictionary();
            playerInfo.collectablesIDs = new Dictionary<string, int>();

            foreach (var COllectableName in collectableNodes.Keys)
            {
                int count = collectableNodes[COllectableName].AsInt;
                playerInfo.collectablesIDs.Add(COllectableName, count);
            }

            // fb_claim 0 sets hasGotFBReward to true, and any other value sets it to false.
            // HandleUpdateEnquiry reads this flag to decide whether to show the bonus dialog.
            UserInfo.Instance.hasGotFBReward = jRoot["fb_claim"].AsInt == 0 ? true : false;
        }
       
        /// <summary>
        /// This function handles the global leader board response.
        /// </summary>
        /// <param name="jRoot">The root json.</param>
        private static void HandleGlobalLeaderBoard(JSONNode jRoot)
        {
            CDebug.GServer.Log(" Handle Global Ranking : " + jRoot.ToString());

            // The leaderboard list is replaced on every response, and each players_rank entry
            // becomes one LeaderBoardData.
            ServerData serverData = ServerData.Instance;
            serverData.leaderBoardList = new List<LeaderBoardData>();

            var playersRank = jRoot["players_rank"].AsArray.Childs;
            foreach (var playerRank in playersRank)
            {
				string fbId = ( string )playerRank[ "fb_id" ];
                string name = (string)playerRank["name"];
                string levelName = (string)playerRank["level_name"];
                double score = playerRank["weekly_winning_chips"].AsDouble;
                string countryCode = (string)playerRank["country"];
                int rank = playerRank["rank"].AsInt;
                serverData.leaderBoardList.Add(new LeaderBoardData(fbId, name,
                    score, countryCode, rank, levelName));
            }

            // Sorting by rank makes the stored order independent of the order the server sent.
            serverData.leaderBoardList.Sort(lbComparator);
        }
       
        /// <summary>
        /// This funciton handles the set user data respose.
        /// </summary>
        /// <param name="jRoot">The root js. </param>
        private static void HandleSetUserData(JSONNode jRoot)
        {
            // Only logs. The data was sent by SetUserData, and nothing is read back here.
            CDebug.GServer.Log(" Handle Set User Data ");
        }

        /// <summary>
        /// This function handles the response of get user data.
        /// </summary>
        /// <param name="jRoot">The root js containing the keys as user_data[avatar_info, avatar_type] </param>
        private static void HandleGetUserData(JSONNode jRoot)
        {
            CDebug.Sysouts.Log(" Handle Get User Data ");
            // Avatar data is applied only when the reply's player_id matches the local player. A
            // mismatch is logged and the reply is ignored.
            PlayerInfo playerInfo = UserInfo.Instance.playerInfo;

            string playerId = (string)jRoot["player_id"];
            if (playerInfo.playerId != playerId)
            {
                CDebug.Warn( "In Show Avatar player Id not match to User Player id " + playerId);
                return;
            }
            var userData = jRoot["user_data"];
            // A reply without user_data leaves the avatar untouched.
            if (userData == null)
            {
                return;
            }
            // Reading avatar_info and avatar_type is guarded. A failure is logged as an alert, and
            // the avatar keeps the values it had before.
            try
            {
                JSONClass jsonClass = (JSONClass)userData;
                var userDataNodes = jsonClass.getDictionary();
                playerInfo.avatarInfo.info = (string)userDataNodes["avatar_info"];
                playerInfo.avatarInfo.typeIndex = userDataNodes["avatar_type"].AsInt;
            }
            catch (Exception exception)
            {
                CDebug.Casino.Alert(" No Key represent Handle Get USer Data " + exception);
            }
        }
        
        /// <summary>
        /// Replaces playerClaims with an array sized to the claims count and filled in server
        /// order. An empty claims array leaves a zero-length array.
        /// </summary>
        private static void HandleAllClaims(JSONNode jRoot)
        {
            CDebug.GServer.Log("Hanle All Claims : ");
            JSONArray claims = jRoot["claims"].AsArray;
            var milestoneCollectables = claims.Childs;
            PlayerInfo player = UserInfo.Instance.playerInfo;
            player.playerClaims = new PlayerClaim[claims.Count];
            int i = 0;
            foreach (JSONNode child in milestoneCollectables)
            {
                // i advances once per child, so the index stays within the array sized from
                // claims.Count.
                player.playerClaims[i] = new PlayerClaim((string)child["claim_code"], child["claim_id"].AsInt, child["reward_amount"].AsInt, child["claim_count"].AsInt);
                i++;
            }
        }

        /// <summary>
        /// On status 0 this starts a chain. my_info is requested first, its completion requests
        /// all_claims, and that completion redraws the main screen, so the screen updates only
        /// after both have been reloaded. Any other status is only logged.
        /// </summary>
        private static void HandleClaiming(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle Claiming");
            if (jRoot["status_code"].AsInt == 0)
            {
                RequestMyInfo(RequestAllClaims);
            }
            else
            {
                CDebug.GServer.Log("Milestone/collectable claiming error : " + (string)jRoot["status_code"]);
            }
        }

        /// <summary>
        /// Sends a my_info request through GCDispatcher with an optional completion callback. The
        /// reply comes back through HandleZoneResponse to HandleMyInfo.
        /// </summary>
        private static void RequestMyInfo(UnityEngine.Events.UnityAction onCompleted = null)
        {
            var SFS_request_info = JsonTags.GetMyInfoRequest().ToString();
            var MyInfoRequest = new DispatcherRequest("my_info", SFS_request_info);

            if (onCompleted != null)
                GCDispatcher.Instance.SendRequest(MyInfoRequest, onCompleted);
            else
                GCDispatcher.Instance.SendRequest(MyInfoRequest, null);
        }

        /// <summary>
        /// Second step of the claiming chain, with UpdateUI as its completion callback.
        /// </summary>
        private static void RequestAllClaims()
        {
            var SFS_request_info = JsonTags.GetAllClaimsRequest().ToString();
            var AllClaimsRequest = new DispatcherRequest("all_claims", SFS_request_info);

            GCDispatcher.Instance.SendRequest(AllClaimsRequest, UpdateUI);
        }

        /// <summary>
        /// Last step of the claiming chain, which redraws the main screen.
        /// </summary>
        private static void UpdateUI()
        {
            CDebug.GServer.Log("Updating UI after claiming");
            DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.MainScreen);
        }

        /// <summary>
        /// Reached from both zone and table messages. The player_details node is handed to the
        /// screen unchanged.
        /// </summary>
        private static void HandleOtherPlayersInfo(JSONNode jRoot)
        {
            CDebug.GServer.Log("Hanle Other Players Info : ");
            DalreTro.UI.UIManager.Instance.showUI(ScreenInfo.OtherPlayerInfo(jRoot["player_details"]));
        }

        /// <summary>
        /// Replaces the static reward table with one entry per reward_details item, in server
        /// order.
        /// </summary>
        private static void HandleRewardSpinInfo(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle reward spin info : ");
            JSONArray rewardSpinArray = jRoot["reward_details"].AsArray;
            var rewardSpinChild = rewardSpinArray.Childs;
            RewardSpin.rewardSpinInfos = new RewardSpin.RewardSpinInfo[rewardSpinArray.Count];
            int i = 0;
            foreach (JSONNode child in rewardSpinChild)
            {
                RewardSpin.rewardSpinInfos[i] = new RewardSpin.RewardSpinInfo(child["reward_id"].AsInt, child["reward_amount"].AsInt, (string)child["desc"]);
                i++;
            }
        }

        /// <summary>
        /// On status 0 this stores the spin count, bankroll and next claim time, then refreshes the
        /// level-up screen before the main screen. Other statuses are only logged.
        /// </summary>
        private static void HandleRewardSpinClaim(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle reward spin claiming Claiming ");
            if (jRoot["status_code"].AsInt == 0)
            {
                PlayerInfo player = UserInfo.Instance.playerInfo;
                player.spinsAvail = jRoot["free_spin_count"].AsInt;
                player.bankRoll = jRoot["bankroll"].AsDouble;
                player.spinClaimTime = jRoot["spin_claim_time"].AsLong;

                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.UpdateLevelUpScreen(player.spinsAvail,
                    jRoot["spin_claim_time"].AsLong));

                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.MainScreen);
            }
            else
            {
                CDebug.GServer.Log("Reward spin claiming error : " + (string)jRoot["status_code"]);
            }
        }

        /// <summary>
        /// article_type_code chooses which slot array is rebuilt: "1" skin, "2" dress, "4" and "5"
        /// cap or long hair, "3" and "6" glass or short hair. Any other code is ignored.
        /// avatar_type is passed on as the character index.
        /// </summary>
        private static void HandleAvatarAvailableArticles(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle Avail articles");
            JSONArray articles = jRoot["articles"].AsArray;
            var avatarArticles = articles.Childs;
            string articleTypeCode = (string)jRoot["article_type_code"];
            switch (articleTypeCode)
            {
                case "1"://skin
                    HandleAvatarAvailableArticlesSkin(jRoot["avatar_type"].AsInt, avatarArticles, articles.Count);
                    break;
                case "2":// dress 
                    HandleAvatarAvailableArticlesDress(jRoot["avatar_type"].AsInt, avatarArticles, articles.Count);
                    break;
                case "5":
                case "4":// Hair Long
                    HandleAvatarAvailableArticlesCapOrHairLong(jRoot["avatar_type"].AsInt, avatarArticles, articles.Count);
                    break;
                case "6":
                case "3"://Glass or HairShort
                    HandleAvatarAvailableArticlesGlassOrHairShort(jRoot["avatar_type"].AsInt, avatarArticles, articles.Count);
                    break;
                    
            }
        }

        /// <summary>
        /// For character index 0 or 1, the dress array is replaced by a new one of the given length
        /// and filled in order, so length must equal the article count. Example: 3 articles fill
        /// indexes 0 to 2. Any other index changes nothing, and the two cases run the same code.
        /// </summary>
        private static void HandleAvatarAvailableArticlesDress(int typeIndex, IEnumerable<JSONNode> articles, int length)
        {
            AvatarArticles avatarArticles = AvatarArticles.Instance;
            AvatarCharacter character = null;
            int i = 0;
            switch (typeIndex)
            {
                case 0:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarDress = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarDress[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
                case 1:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarDress = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarDress[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
            }

        }

        /// <summary>
        /// Follows the same pattern for the skin array: character index 0 or 1 only, replaced, and
        /// filled in server order.
        /// </summary>
        private static void HandleAvatarAvailableArticlesSkin(int typeIndex, IEnumerable<JSONNode> articles, int length)
        {
            AvatarArticles avatarArticles = AvatarArticles.Instance;
            AvatarCharacter character = null;
            int i = 0;
            switch (typeIndex)
            {
                case 0:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarSkin = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarSkin[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
                case 1:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarSkin = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarSkin[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
            }

        }

        /// <summary>
        /// Follows the same pattern for the cap-or-long-hair array, shared by article type codes
        /// "4" and "5".
        /// </summary>
        private static void HandleAvatarAvailableArticlesCapOrHairLong(int typeIndex, IEnumerable<JSONNode> articles, int length)
        {
            AvatarArticles avatarArticles = AvatarArticles.Instance;
            AvatarCharacter character = null;
            
            int i = 0;
            switch (typeIndex)
            {
                case 0:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarCapOrHairLong = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarCapOrHairLong[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
                case 1:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarCapOrHairLong = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarCapOrHairLong[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
            }

        }

        /// <summary>
        /// Follows the same pattern for the glass-or-short-hair array, shared by article type codes
        /// "3" and "6".
        /// </summary>
        private static void HandleAvatarAvailableArticlesGlassOrHairShort(int typeIndex, IEnumerable<JSONNode> articles, int length)
        {
            AvatarArticles avatarArticles = AvatarArticles.Instance;
            AvatarCharacter character = null;
            int i = 0;
            switch (typeIndex)
            {
                case 0:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarGlassOrHairShort = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarGlassOrHairShort[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
                case 1:
                    character = avatarArticles.avatarCharacters[typeIndex];
                    character.avatarGlassOrHairShort = new Avatar.AvatarArticle[length];
                    foreach (JSONNode child in articles)
                    {
                        character.avatarGlassOrHairShort[i] = new Avatar.AvatarArticle(child["article_id"].AsInt,
                            child["element"].AsInt, child["render"].AsInt,
                            child["material"].AsInt, child["price"].AsInt, (string)child["desc"]);
                        i++;
                    }
                    break;
            }

        }

        /// <summary>
        /// The owned list is replaced with exactly the ids in articles_owned.
        /// </summary>
        private static void HandleAvatarArticleOwned(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle Avatar article owned");

            JSONArray articlesOwned = jRoot["articles_owned"].AsArray;
            var owned = articlesOwned.Childs;
            
            AvatarArticles avatarArticles = AvatarArticles.Instance;
            avatarArticles.articlesOwned = new List<int>();
            foreach (var avatarArticle in owned)
            {
                avatarArticles.articlesOwned.Add(avatarArticle.AsInt);
            }
        }

        /// <summary>
        /// On status 0 the bankroll is set and the ids in articles_owned are appended to the
        /// existing owned list rather than replacing it. The avatar data is then saved, the user
        /// data sent, and the outfit, main and store screens refreshed. Other statuses are only
        /// logged.
        /// </summary>
        private static void HandleAvatarArticlePurchased(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle Avatar article purchased ");

            if (jRoot["status_code"].AsInt == 0)
            {
                UserInfo.Instance.playerInfo.bankRoll = jRoot["bankroll"].AsDouble;
                JSONArray articlesOwned = jRoot["articles_owned"].AsArray;
                var owned = articlesOwned.Childs;
                
                AvatarArticles avatarArticles = AvatarArticles.Instance;
                foreach (var avatarArticle in owned)
                {
                    avatarArticles.articlesOwned.Add(avatarArticle.AsInt);
                }

                avatarArticles.SaveData();
                // avatarInfo.info is assigned from C.ArticleInfo before SetUserData runs, so the
                // set_user_data request is sent after the local avatar info has changed.
                UserInfo.Instance.playerInfo.avatarInfo.info = C.ArticleInfo;
                SetUserData(); // save the user data.
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.EditAvatarOutfitInfo(true));
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.MainScreen);
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.StoreScreenUpdate());
            }
            else
            {
                CDebug.GServer.Log("Milestone/collectable claiming error : " + (string)jRoot["status_code"]);
            }
        }

        /// <summary>
        /// Sends set_user_data with no completion callback. Its reply only reaches
        /// HandleSetUserData, which logs it.
        /// </summary>
        private static void SetUserData()
        {
            var SFS_request_info = JsonTags.SetUserDataRequest().ToString();
            var AvatarPlayerInfoRequest = new DispatcherRequest("set_user_data", SFS_request_info);

            GCDispatcher.Instance.SendRequest(AvatarPlayerInfoRequest, null);
        }

        /// <summary>
        /// On status 0 the bankroll sent by the server replaces the local one, with no client-side
        /// addition, and four screens are refreshed. Any other status raises an alert.
        /// </summary>
        private static void HandleADReward(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle AD reward");
            if (jRoot["status_code"].AsInt == 0)
            {
                int rewardAmount = jRoot["reward_amount"].AsInt;
                UserInfo.Instance.playerInfo.bankRoll = jRoot["bankroll"].AsDouble;
                
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.MainScreen);
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.PokerStakesInfo);
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.EditAvatarOutfitInfo(false));
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.StoreScreenUpdate());
            }
            else
            {
                CDebug.GServer.Alert("Reward amount not recieved");
            }
        }

        /// <summary>
        /// Status 0 means the server processed the check. C.IABToken and C.SKU_ID are then cleared
        /// whatever the validity. valid 0 applies the new bankroll and shows the success screen,
        /// and any other value only alerts. A non-zero status alerts with status_message and leaves
        /// both values as they were.
        /// </summary>
        private static void HandleIABVerification(JSONNode jRoot)
        {
            CDebug.GServer.Log("Handle IAB verirfication : " + jRoot.ToString());

            if (jRoot["status_code"].AsInt == 0)
            {
                C.IABToken = string.Empty;
                C.SKU_ID = string.Empty;
                int isValid = jRoot["valid"].AsInt;
                if (isValid == 0)
                {
                    UserInfo.Instance.playerInfo.bankRoll = jRoot["bankroll"].AsDouble;
                    DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.IABPurchaseSuccessInfo(isValid));
                    DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.MainScreen);
                }
                else
                {
                    CDebug.Sysouts.Alert("IAB token verification failed : Invalid token");
                }

            }
            else
            {
                CDebug.GServer.Alert("IAB token verification failed : " + (string)jRoot["status_message"]);
            }
        }

        /// <summary>
        /// Works like HandleRewardSpinClaim, except that spin_claim_time only goes to the level-up
        /// screen and is not stored on the player.
        /// </summary>
        private static void HandleClaimSpinRewardByTime(JSONNode jRoot)
        {
            CDebug.GServer.Log(
                "Handle response once server is pinged to update daily spin");
            if (jRoot["status_code"].AsInt == 0)
            {
                PlayerInfo player = UserInfo.Instance.playerInfo;
                player.spinsAvail = jRoot["free_spin_count"].AsInt;
                player.bankRoll = jRoot["bankroll"].AsDouble;
                
                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.UpdateLevelUpScreen(player.spinsAvail,
                    jRoot["spin_claim_time"].AsLong));

                DalreTro.UI.UIManager.Instance.updateUI(ScreenInfo.MainScreen);
            }
            else
            {
                CDebug.GServer.Log(
                    "Handle response once server is pinged to update daily spin : " + (string)jRoot["status_code"]);
            }
        }

        /// <summary>
        /// An available update takes precedence, and its dialog opens with the link from the reply.
        /// Only when there is no update and hasGotFBReward is true does the bonus dialog open.
        /// Otherwise nothing is shown.
        /// </summary>
        private static void HandleUpdateEnquiry(JSONNode jRoot)
        {
            CDebug.Sysouts.Log("Handle Update Enquiry : " + jRoot.ToString());
            if (jRoot["is_available"].AsBool)
            {
                DalreTro.UI.UIManager.Instance.showUI(ScreenInfo.GetUpdateDialogInfo((string)jRoot["play_store_link"]));
            }
           else if(UserInfo.Instance.hasGotFBReward)
            {
                DalreTro.UI.UIManager.Instance.showUI(ScreenInfo.GetFBBonusDialogInfo);
            }
        }
        #endregion
    }
}
