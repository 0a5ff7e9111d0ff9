/*
 * Defines the string keys and fixed values used in the JSON messages exchanged with the game
 * server, plus static builders that assemble those messages. Each builder creates a new JSONClass
 * and sets request_type to one of the constants. It then adds fields from its arguments or from
 * the UserInfo and PokerData singletons, read at the moment of the call, so those singletons must
 * already hold the player id, auth data, avatar and stake choices. GetRoomProperties and
 * GetRoomData return plain dictionaries instead of JSON, and GetRoomData nests the avatar payload
 * that GetRoomUserData builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.server.simplejson;
using com.zalrenix.server.util;

namespace com.zalrenix.dalretro.util
{
	/// <summary>
	/// Every member shown is const or static, so callers use the class name directly and no
	/// instance state exists between calls.
	/// </summary>
	public class JsonTags
	{
		/// <summary>
		/// Keys for server address entries. DEFAULT, HOST, PORT and SERVER_LIST are key names only;
		/// no builder in this class uses them.
		/// </summary>
		public const string DEFAULT			                     	= "default";
		public const string HOST                                    = "host";
		public const string PORT                                    = "port";
		public const string SERVER_LIST                             = "server_list";
		
		/// <summary>
		/// AUTH is the request type sent by GetAuthRequest. AUTH_ID is a field key used by
		/// GetGameServerRequest and GetServerReBootRequest.
		/// </summary>
		public const string MASTER_SERVERS                          = "master_servers";
		public const string AUTH                                    = "auth";
		public const string AUTH_ID                                 = "auth_id";
		
		// REQUEST IDENTIFIER
		public const string MY_INFO                                 = "my_info";
		/// <summary>
		/// OTHER_PLAYER_INFO is the request type of GetOtherplayerInfoRequest.
		/// </summary>
		public const string OTHER_PLAYER_INFO                       = "player_info";
		/// <summary>
		/// Holds the same string as PLAYER_ID, so both constants name one and the same JSON field.
		/// </summary>
		public const string OTHER_PLAYER_ID                        	= "player_id";
		public const string OTHER_PLAYER_DETAILS                    = "player_details";
		public const string GAME_SERVER                             = "game_server";
		public const string REBOOT_SERVER                           = "reboot_server";
		
		// REQUEST-RESPONSE IDENTIFIER
		public const string REQUEST_TYPE                            = "request_type";
		/// <summary>
		/// Used by GetChatResponse to mark a message as a response. Every other builder sets
		/// REQUEST_TYPE instead.
		/// </summary>
		public const string RESPONSE_TYPE                           = "response_type";
		public const string APP_KEY					            	= "app_key";
		public const string APP_NAME                            	= "app_name";
		/// <summary>
		/// The most widely used field key here. Builders fill it from
		/// UserInfo.Instance.playerInfo.playerId, except GetGameServerRequest, which sends an empty
		/// string.
		/// </summary>
		public const string PLAYER_ID				            	= "player_id";

		/// <summary>
		/// UPDATE_POKER_TYPE is the request type and POKER_TYPE the field key used by
		/// GetPokerTypeRequest.
		/// </summary>
		public const string UPDATE_POKER_TYPE		            	= "update_poker_type";
		public const string POKER_TYPE			                	= "poker_type";
		public const string CASH_GAMES                          	= "cash_games";
		public const string CAREER_MODE                        		= "career_mode";
		
		public const string ALL_CLAIMS				            	= "all_claims";
		public const string CLAIMS					            	= "claims";
		/// <summary>
		/// CLAIM_REWARD_AMOUNT, REWARD_SPIN_AMOUNT and AD_REWARD_AMOUNT all equal "reward_amount".
		/// On the wire they cannot be told apart, so only the message type around them gives them
		/// meaning.
		/// </summary>
		public const string CLAIM_REWARD_AMOUNT		            	= "reward_amount";
		public const string CLAIM_ID					            = "claim_id";
		public const string CLAIM_CODE				            	= "claim_code";
		public const string CLAIM_COUNT				            	= "claim_count";
		public const string CLAIMING				            	= "claiming";
		
		/// <summary>
		/// REWARD_SPIN_INFO and REWARD_SPIN_CLAIM are request types. The constant names differ from
		/// their values "spin_rewards" and "claim_spin_reward".
		/// </summary>
		public const string REWARD_SPIN_INFO 		            	= "spin_rewards";
		public const string REWARD_SPIN_CLAIM 		            	= "claim_spin_reward";
		public const string REWARD_DETAILS			            	= "reward_details";
		public const string REWARD_SPIN_AMOUNT		            	= "reward_amount";
		public const string REWARD_SPIN_ID			            	= "reward_id";
		/// <summary>
		/// REWARD_SPIN_DESC and AVATAR_ARTICLE_DESC share the value "desc".
		/// </summary>
		public const string REWARD_SPIN_DESC			            = "desc";
		
		/// <summary>
		/// Identity fields. GetAuthRequest sends FB_ID, GUEST_ID, AUTH_TYPE, COUNTRY, PLAYER_NAME,
		/// REGISTRATION and FB_ACCESS_TOKEN together.
		/// </summary>
		public const string NAME                                    = "name";
		public const string FB_ID                                   = "fb_id";
		public const string COUNTRY									= "country";
		public const string GUEST_ID                                = "guest_id";	
		public const string AUTH_TYPE                               = "auth_type";
		public const string PLAYER_NAME                             = "player_name";
		public const string REGISTRATION                            = "registration";
		public const string FB_ACCESS_TOKEN                         = "fb_access_token";
		
		/// <summary>
		/// Sent as the app_name value in GetGameServerRequest, not as a key.
		/// </summary>
		public const string CASINO_ZONE								= "casino_zone";
		
		/// <summary>
		/// A value, not a key: the string "0" that goes under STATUS_CODE, as GetChatResponse sets
		/// it.
		/// </summary>
		public const string STATUS_SUCCESSFULL						= "0";
		public const string STATUS_CODE								= "status_code";
		public const string STATUS_MSG								= "status_message";
		
		/// <summary>
		/// WHAT_IS is the request type of both GetWhatIsRequest overloads. The stake, milestone and
		/// collectable constants that follow are key names.
		/// </summary>
		public const string WHAT_IS									= "what_is";
		public const string BIG_BLIND                           	= "big_blind";
		public const string SMALL_BLIND                         	= "small_blind";
		public const string TABLE_STAKES                        	= "table_stakes";
		public const string MIN_BB_MULTIPLE		                	= "min_bb_multiple";
		public const string MAX_BB_MULTIPLE		                	= "max_bb_multiple";
		public const string STAKE_VALUES		                	= "stake_values";
		
		public const string MILESTONE_CODES		                	= "milestone_codes";
		/// <summary>
		/// Its value is "milestones_name", which does not match the singular pattern of the other
		/// keys in this group.
		/// </summary>
		public const string MILESTONE_NAMES		                	= "milestones_name";
		public const string COLLECTABLE_CODES	                	= "collectable_codes";
		public const string COLLECTABLE_DESCRIPTION	            	= "collectable_description";
		public const string MILESTONES_DESCRIPTION	            	= "milestones_description";
		
		/// <summary>
		/// Keys for player profile and statistics fields. No builder in this class writes them.
		/// </summary>
		public const string PLAYING_MONEY                       	= "playing_money"; 
		public const string XPS                                 	= "xps";                                    
		public const string LEVEL                               	= "level";
		public const string LEVEL_NAME                          	= "level_name";
		public const string BADGE                               	= "badge";
		public const string BANKROLL                            	= "bankroll";    
		public const string MILESTONES                          	= "milestones";                              
		public const string MILESTONES_ACHIEVED                 	= "milestones_achieved";
		public const string COLLECTABLES                        	= "collectables";                             
		public const string COLLECTABLES_ACHIEVED               	= "collectables_achieved";
		public const string MAX_CHIPS_WON                       	= "max_chips_won";
		public const string TOTAL_HANDS_WON                     	= "total_hands_won";
		public const string TOTAL_HANDS_LOST                    	= "total_hands_lost";
		
		/// <summary>
		/// The name FREE_SPIN_AVAIL differs from its value "free_spin_count".
		/// </summary>
		public const string FREE_SPIN_AVAIL                     	= "free_spin_count";
		public const string SPIN_CLAIM_TIME							= "spin_claim_time";
		
		public const string AMOUNT                              	= "amount";                               
		/// <summary>
		/// MAXUSERS and CUSTOMREQUEST are camelCase, unlike the snake_case keys around them.
		/// GetRoomProperties uses MAXUSERS.
		/// </summary>
		public const string MAXUSERS 		                   		= "maxUsers";
		public const string POKER_ROOM		                    	= "poker_room";
		public const string CUSTOMREQUEST 	                    	= "customRequest";
		
		/// <summary>
		/// REFRESH_TABLE is the request type of GetRefreshTableRequest. ROOM_ID and PLAYER_INDEX
		/// are also written by GetChatResponse and GetRejoinTableRequest.
		/// </summary>
		public const string REFRESH_TABLE		                  	= "refresh_table";
		public const string PLAYER_INDEX		                  	= "player_index";
		public const string SEAT_NAME   		                  	= "seat_name";
		public const string ROOM_ID           	                  	= "room_id";
		public const string TABLE_COST       	                  	= "table_cost";
		public const string TABLE_COLOR      	                  	= "table_color";
		public const string SEAT_ARRAY      	                  	= "seat_array";
		public const string TIME_LEFT         	                	= "time_left";
		public const string CHIP_ARRAY         	                  	= "chip_array";
		public const string CARD_ARRAY        	                  	= "card_array";
		public const string TABLE_POT         	                  	= "table_pot";
		public const string POT_AMOUNT        	                  	= "pot_amount";
		public const string GAME_STAGE        	                  	= "game_stage";
		public const string CURRENT_BET       	                  	= "current_bet";
		public const string PLAYER_ROLE       	                  	= "player_role";
		public const string TABLE_STAKE       	                  	= "table_stake";
		public const string TABLE_DEALER      	                  	= "table_dealer";      
		public const string AVATAR_INDEX	  				  		= "avatar_index";
		public const string COMMUNITY_CARD_ARRAY                  	= "community_card_array";
		public const string USER_JOINED		                  		= "user_joined";
		public const string ROOM_NAME		                  		= "room_name";
		public const string TABLE_NUMBER	                    	= "table_number";

		public const string START_GAME		                  		= "start_game";
		public const string DEALER_ACTION   		          		= "dealer_action";
		public const string ACTION			                  		= "action";
		public const string HOLE_CARDS		                  		= "hole_cards";
		public const string SHOW_COMMUNITY_CARDS	          		= "show_community_cards";
		public const string SHOW_CARDS		                  		= "show_cards";
		public const string HAND_RANK		                  		= "hand_rank";
		public const string HAND_NAME		                  		= "hand_name";

		/// <summary>
		/// PLAYER_ACTION is the request type of GetActionRequest. CALL through CHECK are lowercase
		/// action values, and ACTION_MONEY carries the amount.
		/// </summary>
		public const string PLAYER_ACTION 	                  		= "player_action";
		public const string CALL			                  		= "call";
		public const string FOLD			                  		= "fold";
		public const string RAISE			                  		= "raise";
		public const string BET				                  		= "bet";
		public const string ALL_IN			                  		= "all_in";
		public const string CHECK			                  		= "check";
		public const string ACTION_MONEY 	                  		= "action_money";

		public const string PLAYER_TURN		                  		= "player_turn";
		public const string POSSIBLE_ACTION_ARRAY 	          		= "possible_action_array";
		public const string BOT_ACTION		                  		= "bot_action";

		public const string USER_LEFT 		                  		= "user_left";
		public const string WIN 				              		= "win";
		public const string GAME_OVER		                  		= "game_over";
		public const string GAME_RESULT		                  		= "game_result";
		public const string PAYOUT			                  		= "payout";
		public const string KICK_USER		                  		= "kick_user";
		public const string MESSAGE			                  		= "message";
		public const string TOURNAMENT_OVER	                  		= "tournament_over";
		public const string PLAYERS_RANK 	                  		= "players_rank";
		public const string RANK			                  		= "rank";
		
		/// <summary>
		/// SET_USER_DATA and GET_USER_DATA are request types. USER_DATA is the key under which the
		/// avatar payload is nested.
		/// </summary>
		public const string SET_USER_DATA	                  		= "set_user_data";
		public const string USER_DATA		                  		= "user_data";

		public const string AVATAR_INFO		                   		= "avatar_info";
		public const string AVATAR_TYPE		                   		= "avatar_type";

		public const string GET_USER_DATA	                   		= "get_user_data";

		public const string JOIN_ROOM                          		= "join_room";

		public const string READY_TO_PLAY	                   		= "ready_to_play";
		public const string HAND_OVER_RESULT                   		= "hand_over_result";

		public const string SIT_N_GO                           		= "sit_n_go";

		public const string CHAT_MSG                           		= "chat_msg";
		public const string USER_CHAT                          		= "user_chat";
		public const string LAST_ACTION							 	= "last_action";
		public const string LAST_ACTION_AMOUNT	             	 	= "last_action_amount";
		
		public const string LEAVE_ROOM			              		= "leave_room";
		
		/// <summary>
		/// PRODUCTS_CATALOG is the request type of GetStoreData. Its neighbour PRODUCTS_ID
		/// ("products_id") differs from IAB_SKU_ID ("product_id").
		/// </summary>
		public const string PRODUCTS_CATALOG	              		= "products_catalog";
		public const string PRODUCTS_ID			              		= "products_id";
		
		/// <summary>
		/// Keys for avatar article lists. GetAvatarArticleAvailableRequest uses
		/// AVATAR_AVAIL_ARTICLES, AVATAR_TYPE and ARTICLE_TYPE_CODE.
		/// </summary>
		public const string AVATAR_AVAIL_ARTICLES             		= "avatar_available_articles";
		public const string ARTICLE_TYPE_CODE                 		= "article_type_code";
		public const string AVATAR_ARTICLES                   		= "articles";
		public const string AVATAR_ARTICLE_ID                 		= "article_id";
		public const string AVATAR_ARTICLE_MATERIAL           		= "material";
		public const string AVATAR_ARTICLE_PRICE              		= "price";
		public const string AVATAR_ARTICLE_ELEMENT            		= "element";
		public const string AVATAR_ARTICLE_RENDER             		= "render";
		public const string AVATAR_ARTICLE_DESC               		= "desc";
		
		/// <summary>
		/// Request types and the list key for owned and purchased avatar articles.
		/// </summary>
		public const string AVATAR_ARTICLE_OWNED_REQUEST      		= "avatar_owned_articles";
		public const string AVATAR_ARTICLE_OWNED              		= "articles_owned";
		public const string AVATAR_ARTICLE_PURCHASE           		= "avatar_buy_articles";
		public const string AVATAR_ARTICLE_TO_PURCHASE        		= "articles_to_buy";
		/// <summary>
		/// These six are values, not keys: the strings "1" to "6", one for each article category
		/// named by the constant.
		/// </summary>
		public const string AVATAR_ARTICLE_SKIN               		= "1";
		public const string AVATAR_ARTICLE_DRESS              		= "2";
		public const string AVATAR_ARTICLE_HAIR_SHORT         		= "3";
		public const string AVATAR_ARTICLE_HAIR_LONG          		= "4";
		public const string AVATAR_ARTICLE_CAP                		= "5";
		public const string AVATAR_ARTICLE_GLASS              		= "6";
		
		/// <summary>
		/// GLOBAL_LEADER_BOARD is the request type of GetGlobalLeaderBoardRequest. Its value
		/// "global_ranking" differs from its name.
		/// </summary>
		public const string GLOBAL_LEADER_BOARD		        		= "global_ranking";
		public const string WEEKLY_WINNING_CHIPS		    		= "weekly_winning_chips";

		/// <summary>
		/// REJOIN_TABLE is the request type of GetRejoinTableRequest. REJOIN_REMAINING_TIME is
		/// stored as "wait_time".
		/// </summary>
		public const string REJOIN_POP_UP					  		= "rejoin_popup";
		public const string REJOIN_TABLE					  		= "rejoin_table";
		public const string REJOIN_REMAINING_TIME			  		= "wait_time";
		
		public const string BOT_IMG_URL						  		= "image_url";
		
		public const string IS_CREDITED						  		= "is_credited";
		public const string IS_ACTIVE						  		= "is_active";
		
		public const string AD_REWARD						  		= "ad_reward";
		public const string AD_REWARD_AMOUNT				  		= "reward_amount";
		
		/// <summary>
		/// Keys for GetIABVerifyPurchaseRequest. The request type value is "verify_purchase" and
		/// the SKU goes under "product_id".
		/// </summary>
		public const string IAB_VERIFY_TOKEN				  		= "verify_purchase";
		public const string IAB_TOKEN						  		= "purchase_token";
		public const string IAB_SKU_ID						  		= "product_id";
		public const string IAB_OFFER						  		= "offer";
		public const string IAB_TOKEN_VALID					  		= "valid";
		
		public const string FB_REWARD_SIGN_UP				  		= "fb_claim";
		public const string CLAIM_SPIN_REWARD_BY_TIME				= "claim_spin_reward_by_time";
		
		/// <summary>
		/// The constant is spelled UPDATE_ENQUIRY but its value is "update_inquiry".
		/// GetUpdateInquiryRequest sends that value.
		/// </summary>
		public const string UPDATE_ENQUIRY							= "update_inquiry";
		public const string UPDATE_IS_AVAILABLE						= "is_available";
		public const string UPDATE_BONUS							= "update_bonus";
		public const string PLAY_STORE_LINK							= "play_store_link";
		
		/// <summary>
		/// Sends whatever playerId UserInfo holds at call time. An unset id goes out as-is.
		/// </summary>
		public static JSONNode GetMyInfoRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, MY_INFO);
			jsonObj.Add(PLAYER_ID, UserInfo.Instance.playerInfo.playerId);
			
			return jsonObj;
		}

		/// <summary>
		/// Carries no player id, only the poker type string exactly as passed.
		/// </summary>
		public static JSONNode GetPokerTypeRequest(string pokerType)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, UPDATE_POKER_TYPE);
			jsonObj.Add(POKER_TYPE, pokerType);
			
			return jsonObj;
		}

		/// <summary>
		/// Sends the local player's action. Lowercasing makes "Raise" match RAISE ("raise"). The
		/// float is turned into text with ToString, which follows the current culture, so 250f
		/// becomes "250".
		/// </summary>
		public static JSONNode GetActionRequest(string action, float amount)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, PLAYER_ACTION);
			jsonObj.Add(PLAYER_ID, UserInfo.Instance.playerInfo.playerId);
			jsonObj.Add(ACTION, action.ToLower());
			jsonObj.Add(ACTION_MONEY, amount.ToString());
			
			return jsonObj;
		}

		/// <summary>
		/// Only the request type. No player or room fields are added.
		/// </summary>
		public static JSONNode GetReadyToPlayRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, READY_TO_PLAY);
			
			return jsonObj;
		}

		/// <summary>
		/// Asks for a game server. player_id is deliberately empty, app_name is the fixed
		/// "casino_zone", and the auth id and selected auth type come from UserInfo.
		/// </summary>
		public static JSONNode GetGameServerRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, GAME_SERVER);
			jsonObj.Add(PLAYER_ID, string.Empty);
			jsonObj.Add(APP_NAME, CASINO_ZONE);
			jsonObj.Add(AUTH_ID, UserInfo.Instance.authId);
			jsonObj.Add(AUTH_TYPE, UserInfo.Instance.selectedAuthType);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Both fb_id (authId) and guest_id (deviceUniqueId) are always sent, whatever the selected
		/// auth type. The token comes from FB.AccessToken.
		/// </summary>
		public static JSONNode GetAuthRequest()
		{
			UserInfo userInfo = UserInfo.Instance;
			
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, AUTH);
			jsonObj.Add(FB_ID, userInfo.authId);
			jsonObj.Add(GUEST_ID, userInfo.deviceUniqueId);
			jsonObj.Add(FB_ACCESS_TOKEN, FB.AccessToken);
			jsonObj.Add(AUTH_TYPE, userInfo.selectedAuthType);
			jsonObj.Add(COUNTRY , userInfo.playerInfo.country);
			jsonObj.Add(PLAYER_NAME, userInfo.playerInfo.playerName);
			// A JSON boolean that is true only when the selected auth type differs from the
			// registered one. Matching types send false.
			jsonObj.Add(REGISTRATION, new JSONData(userInfo.selectedAuthType != userInfo.registeredAuthType));
			
			return jsonObj;
		}
		
		/// <summary>
		/// The caller picks the key. With the default value, GetWhatIsRequest(BIG_BLIND) sends
		/// {"request_type":"what_is","big_blind":"","player_id":...}.
		/// </summary>
		public static JSONNode GetWhatIsRequest(string key, string value = "")
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, WHAT_IS);
			jsonObj.Add(key, value);
			jsonObj.Add(PLAYER_ID, UserInfo.Instance.playerInfo.playerId);
			
			return jsonObj;
		}

		/// <summary>
		/// Copies each entry of keys into a JSON array in enumeration order. An empty collection
		/// sends an empty array, and a null collection throws at the foreach.
		/// </summary>
		public static JSONNode GetWhatIsRequest(string key, ICollection<string> keys)
		{
			JSONArray array = new JSONArray();
			foreach(string valueKey in keys)
			{
				array.Add(valueKey);
			}
			
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, WHAT_IS);
			jsonObj.Add(key, array.AsArray);
			jsonObj.Add(PLAYER_ID, UserInfo.Instance.playerInfo.playerId);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Builds room settings as a dictionary rather than JSON, with the name fixed to
		/// cash_games.
		/// </summary>
		public static Dictionary<string,object> GetRoomProperties()
		{
			UserInfo userInfo = UserInfo.Instance;
			
			Dictionary<string, object> properties = new Dictionary<string, object>();
			
			properties.Add(NAME, CASH_GAMES);
			// Shifting left one bit doubles the minimum stake. A minimum stake of 50 gives
			// big_blind "100" and small_blind "50".
			properties.Add(BIG_BLIND, (C.selectedMinStake << 1).ToString());
			properties.Add(SMALL_BLIND, C.selectedMinStake.ToString());
			// Added without ToString, so the value keeps its own type, while the blinds are
			// strings.
			properties.Add(MAXUSERS, PokerData.Instance.maxPlayerOnTable);
			
			return properties;
		}
		
		/// <summary>
		/// Collects join data for the local player. The buy-in is converted to a string, and
		/// user_data holds a JSONNode built by GetRoomUserData.
		/// </summary>
		public static Dictionary<string,object> GetRoomData()
		{
			UserInfo userInfo = UserInfo.Instance;
			
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add(PLAYER_ID, userInfo.playerInfo.playerId);
			data.Add(AMOUNT, userInfo.selectedBuyIn.ToString());
			data.Add(USER_DATA, GetRoomUserData());
			return data;
		}
		
		/// <summary>
		/// Sends the same avatar info and type pair as GetRoomUserData, but nested under user_data
		/// inside a set_user_data request.
		/// </summary>
		public static JSONNode SetUserDataRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, SET_USER_DATA);
			
			UserInfo userInfo = UserInfo.Instance;
			
			Dictionary<string, object> userData = new Dictionary<string, object>();
			
			userData.Add(AVATAR_INFO, userInfo.playerInfo.avatarInfo.info);
			userData.Add(AVATAR_TYPE, userInfo.playerInfo.avatarInfo.typeIndex);
			
			jsonObj.Add(USER_DATA, Util.GetJsonObjectFromDictionary(userData));
			
			return jsonObj;
		}
		
		/// <summary>
		/// Builds only the avatar payload, with no request type, so callers can nest it.
		/// GetRoomData does this.
		/// </summary>
		public static JSONNode GetRoomUserData()
		{
			UserInfo userInfo = UserInfo.Instance;
			
			Dictionary<string, object> userData = new Dictionary<string, object>();

			userData.Add(AVATAR_INFO, userInfo.playerInfo.avatarInfo.info);
			userData.Add(AVATAR_TYPE, userInfo.playerInfo.avatarInfo.typeIndex);
			
			return Util.GetJsonObjectFromDictionary(userData);
		}
		
		/// <summary>
		/// Despite the name, this builds a get_user_data request carrying the local player id. It
		/// does not return stored data.
		/// </summary>
		public static JSONNode GetUserData()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, GET_USER_DATA);
			jsonObj.Add(PLAYER_ID, UserInfo.Instance.playerInfo.playerId);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Request type only. The server is expected to work out the player from the connection.
		/// </summary>
		public static JSONNode GetAllClaimsRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, ALL_CLAIMS);
			
			return jsonObj;
		}
		
		public static JSONNode GetRewardSpinInfoRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, REWARD_SPIN_INFO);
			
			return jsonObj;
		}
		
		/// <summary>
		/// The reward id is sent as a decimal string, so 7 becomes "7".
		/// </summary>
		public static JSONNode GetRewardSpinClaimRequest(int rewardID)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, REWARD_SPIN_CLAIM);
			jsonObj.Add(REWARD_SPIN_ID, rewardID.ToString());
			
			return jsonObj;
		}
		
		/// <summary>
		/// The claim code is passed through unchanged, with no player id.
		/// </summary>
		public static JSONNode GetClaimingRequest(string code)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, CLAIMING);
			jsonObj.Add(CLAIM_CODE, code);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Requests the product catalog and adds the local player id.
		/// </summary>
		public static JSONNode GetStoreData()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, PRODUCTS_CATALOG);
			jsonObj.Add(PLAYER_ID, UserInfo.Instance.playerInfo.playerId);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Shaped like a response, not a request: it sets response_type user_chat and a success
		/// status_code, with room_name fixed to cash_games and room and seat data taken from the
		/// local player info.
		/// </summary>
		public static JSONNode GetChatResponse(string chatMsg)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(CHAT_MSG, chatMsg);
			jsonObj.Add(ROOM_NAME, CASH_GAMES);
			jsonObj.Add(RESPONSE_TYPE, USER_CHAT);
			// STATUS_SUCCESSFULL is already a string, so ToString gives back the same "0".
			jsonObj.Add(STATUS_CODE, STATUS_SUCCESSFULL.ToString());
			jsonObj.Add(ROOM_ID, UserInfo.Instance.playerInfo.roomId);
			// playerIndex is wrapped in JSONData rather than added as text.
			jsonObj.Add(PLAYER_INDEX, new JSONData(UserInfo.Instance.playerInfo.playerIndex));
			
			return jsonObj;
		}
		
		/// <summary>
		/// The other player's id goes under the same player_id key that other builders use for the
		/// local player.
		/// </summary>
		public static JSONNode GetOtherplayerInfoRequest(string playerId)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, OTHER_PLAYER_INFO);
			jsonObj.Add(PLAYER_ID, playerId);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Concatenating string.Empty turns the int into text, so typeIndex 3 becomes "3".
		/// articleNumber is sent as given.
		/// </summary>
		public static JSONNode GetAvatarArticleAvailableRequest(string articleNumber, int typeIndex)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, AVATAR_AVAIL_ARTICLES);
			jsonObj.Add(AVATAR_TYPE, typeIndex + string.Empty);
			jsonObj.Add(ARTICLE_TYPE_CODE, articleNumber);
			
			return jsonObj;
		}
		
		public static JSONNode GetAvatarArticleOwnedRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, AVATAR_ARTICLE_OWNED_REQUEST);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Copies each id into a JSON array in the given order. An empty array sends an empty list,
		/// and a null array throws at the foreach.
		/// </summary>
		public static JSONNode GetAvatarArticlePurchaseRequest(string[] articleIDs)
		{
			JSONArray array = new JSONArray();
			foreach(string id in articleIDs)
			{
				array.Add(id);
			}
			
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, AVATAR_ARTICLE_PURCHASE);
			jsonObj.Add(AVATAR_ARTICLE_TO_PURCHASE, array);
			
			return jsonObj;
		}
		
		public static JSONNode GetGlobalLeaderBoardRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, GLOBAL_LEADER_BOARD);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Room and player id come from the current PlayerInfo. The long amount is turned into text
		/// by concatenation, so 5000 becomes "5000".
		/// </summary>
		public static JSONNode GetRejoinTableRequest(long amount)
		{
			JSONClass jsonObj = new JSONClass();
			PlayerInfo info = UserInfo.Instance.playerInfo;
			
			jsonObj.Add(REQUEST_TYPE, REJOIN_TABLE);
			jsonObj.Add(ROOM_ID, info.roomId);
			jsonObj.Add(AMOUNT, amount + string.Empty);
			jsonObj.Add(PLAYER_ID, info.playerId);
			
			return jsonObj;
		}
		
		public static JSONNode GetRefreshTableRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, REFRESH_TABLE);
			
			return jsonObj;
		}
		
		public static JSONNode GetADRewardRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, AD_REWARD);
			
			return jsonObj;
		}
		
		/// <summary>
		/// The purchase token and SKU are sent unchanged, under purchase_token and product_id.
		/// </summary>
		public static JSONNode GetIABVerifyPurchaseRequest(string tokenNo, string skuID)
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, IAB_VERIFY_TOKEN);
			jsonObj.Add(IAB_TOKEN, tokenNo);
			jsonObj.Add(IAB_SKU_ID, skuID);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Request type only. It sends claim_spin_reward_by_time with no player or reward fields.
		/// </summary>
		public static JSONNode GetPingServerToUpdateDailySpin()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, CLAIM_SPIN_REWARD_BY_TIME);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Identifies the sender by auth id rather than player id.
		/// </summary>
		public static JSONNode GetServerReBootRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, REBOOT_SERVER);
			jsonObj.Add(AUTH_ID, UserInfo.Instance.authId);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Request type only. It carries "update_inquiry".
		/// </summary>
		public static JSONNode GetUpdateInquiryRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, UPDATE_ENQUIRY);
			
			return jsonObj;
		}
		
		/// <summary>
		/// Request type only. It carries "update_bonus".
		/// </summary>
		public static JSONNode GetUpdateBonusRequest()
		{
			JSONClass jsonObj = new JSONClass();
			
			jsonObj.Add(REQUEST_TYPE, UPDATE_BONUS);
			
			return jsonObj;
		}
	}
}
