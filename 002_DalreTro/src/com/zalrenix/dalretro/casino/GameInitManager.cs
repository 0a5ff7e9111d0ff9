/*
 * Drives the app's startup: after an optional wipe of local data, it waits for an internet
 * connection, loads network data, authenticates, asks the master dispatcher for game server info,
 * connects the game client, and then walks a fixed series of game server requests. It ends by
 * showing the main screen or by rejoining a room. Each step runs inside the callback of the one
 * before it, so the order is strictly sequential, and a step that never calls back stops the chain
 * there. Steps read or fill shared singletons (UserInfo, AvatarArticles, NetworkInfo) that later
 * steps depend on. AgainRequestGameServer disconnects and re-enters the chain at authentication.
 */
using UnityEngine;
using UnityEngine.Events;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.network;
using com.zalrenix.dalretro.server;
using com.zalrenix.dalretro.util;
using DalreTro.UI;

namespace com.zalrenix.dalretro.casino {
	/// <summary>
	/// RequireComponent keeps AuthManager, MasterServer and GCServer on the same GameObject, so the
	/// GetComponent calls below find them rather than returning null.
	/// </summary>
	[RequireComponent (typeof(AuthManager))]
	[RequireComponent (typeof(MasterServer))]
	[RequireComponent (typeof(GCServer))]
	public class GameInitManager : MonoBehaviour {
	
		private void Awake () {
			Screen.sleepTimeout = -1;		// Disable auto screen lock
			CasinoData data = CasinoData.Instance;
			// A factory reset wipes all PlayerPrefs, including the registered auth type that
			// UserInfo stores there, and the product file, before Start begins the network chain.
			if (data.factoryReset) {
				PlayerPrefs.DeleteAll ();
				C.DeleteProductFile ();
			}
		}

		private void Start () {
			// Waits in a coroutine for connectivity; the whole startup chain hangs off this
			// callback, so nothing further runs until it fires.
			StartCoroutine (NetworkManager.Instance.isInternetConnected (onInternetConnected));
		}

		private void OnDestroy ()
		{ }

		private void onInternetConnected () {
			CDebug.Casino.Msg ("On Internet Connected.");
			NetworkManager.Instance.loadNetworkData (onNetworkDataLoaded);
		}

		private void onNetworkDataLoaded () {
			CDebug.Casino.Msg ("On Network Data Loaded.");
			GetComponent<AuthManager> ().handleAuth (onAuthCompleted);
		}

		private void onAuthCompleted () {
			CDebug.Casino.Msg ("On Auth Completed.");

			// The game server lookup goes through MCDispatcher because the game client is not
			// connected yet at this point; it connects only in onServerInfoLoaded, after this
			// reply.
			string data = JsonTags.GetGameServerRequest ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("game_server",data,C.RESPONSE_TYPE_IMMEDIATE);
			MCDispatcher.Instance.SendRequest (request, onServerInfoLoaded);
		}

		private void onServerInfoLoaded () {
			CDebug.Casino.Msg ("On Server Info Loaded.");
			GCServer gcServer = GetComponent<GCServer> ();
			StartCoroutine (gcServer.connect (onServerConnected));
		}
		
		private void onServerConnected () {
			// The GC dispatcher is woken here, before its first request; every later request in
			// the chain goes through it.
			GCDispatcher.Instance.AwakeDispatcher ();
			CDebug.Casino.Msg ("On Server Connected.");
			
			string data = JsonTags.GetWhatIsRequest ("table_stakes", string.Empty).ToString ();
			DispatcherRequest request = new DispatcherRequest ("table_stakes",data,C.RESPONSE_TYPE_IMMEDIATE);
			// The table_stakes reply continues to loadStoreData, which sends the my_info request.
			GCDispatcher.Instance.SendRequest (request, loadStoreData);
		}

		/// <summary>
		/// Disconnects the game client, and once that completes, re-runs authentication and the
		/// whole chain from onAuthCompleted, including a fresh game server lookup.
		/// </summary>
		public void AgainRequestGameServer () {
			GCDispatcher.Instance.DisconnectGameClient (HandleAuthAfterSignOut);
		}

		private void HandleAuthAfterSignOut () {
			CDebug.Casino.Msg ("Handle Auth after signout FB");
			GetComponent<AuthManager>().handleAuth(onAuthCompleted);
		}
		
		/// <summary>
		/// Requests products_catalog and then continues into the step that sends my_info.
		/// </summary>
		private void loadPokerData () {
			string data = JsonTags.GetStoreData ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("products_catalog",data,C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, loadStoreData);
		}
		
		private void loadStoreData () {
			string data = JsonTags.GetMyInfoRequest ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("my_info",data,C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, onGetMyInfo);
		}

		private void onGetMyInfo () {
			// Uses the keys already held in UserInfo's playerInfo.milestonesIDs, so that
			// dictionary has to be set by the time this step runs.
			string data = JsonTags.GetWhatIsRequest ("milestone_codes",UserInfo.Instance.playerInfo.milestonesIDs.Keys).ToString ();
			DispatcherRequest request = new DispatcherRequest ("milestone_codes",data,C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, RequestCollectableCodes);
		}

		private void RequestCollectableCodes ()
		{
			string data = JsonTags.GetWhatIsRequest ("collectable_codes",UserInfo.Instance.playerInfo.collectablesIDs.Keys).ToString ();
			DispatcherRequest request = new DispatcherRequest ("collectable_codes",data,C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, RequestAllClaims);			
		}

		private void RequestAllClaims () {
			string data = JsonTags.GetAllClaimsRequest ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("all_claims",data,C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, RequestRewardSpinInfo);
		}

		private void RequestRewardSpinInfo () {
			string data = JsonTags.GetRewardSpinInfoRequest ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("spin_rewards", data, C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, RequestUserData);
		}

		private void RequestUserData () {
			string data = JsonTags.GetUserData ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("get_user_data", data, C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleDress);
		}

		private void RequestAvatarArticleDress () {
			// Each avatar article step sends a request only when its cached array is still null.
			// AvatarArticles is loaded from a file, so slots saved on an earlier launch are
			// skipped and the next step is called directly. The string argument differs per slot,
			// and the number is the avatarCharacters index (0 here, 1 in the four steps for the
			// second character).
			if (AvatarArticles.Instance.avatarCharacters [0].avatarDress == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("2", 0).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleSkin);
			} else {
				RequestAvatarArticleSkin ();
			}
		}

		private void RequestAvatarArticleSkin () {
			if (AvatarArticles.Instance.avatarCharacters [0].avatarSkin == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("1", 0).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleCap);
			} else {
				RequestAvatarArticleCap ();
			}
		}

		private void RequestAvatarArticleCap () {
			if (AvatarArticles.Instance.avatarCharacters [0].avatarCapOrHairLong == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("5", 0).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleGlass);
			} else {
				RequestAvatarArticleGlass ();
			}
		}

		private void RequestAvatarArticleGlass () {
			if (AvatarArticles.Instance.avatarCharacters [0].avatarGlassOrHairShort == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("6", 0).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleDressForGirl);
			} else {
				RequestAvatarArticleDressForGirl ();
			}
		}

		private void RequestAvatarArticleDressForGirl () {
			// Same pattern for avatarCharacters[1]; its third and fourth slots are requested with
			// different string arguments than character 0's.
			if (AvatarArticles.Instance.avatarCharacters [1].avatarDress == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("2", 1).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleSkinForGirl);
			} else {
				RequestAvatarArticleSkinForGirl ();
			}
		}

		private void RequestAvatarArticleSkinForGirl () {
			if (AvatarArticles.Instance.avatarCharacters [1].avatarSkin == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("1", 1).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleHairLong);
			} else {
				RequestAvatarArticleHairLong ();
			}
		}

		private void RequestAvatarArticleHairLong () {
			if (AvatarArticles.Instance.avatarCharacters [1].avatarCapOrHairLong == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("4", 1).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleHairShort);
			} else {
				RequestAvatarArticleHairShort ();
			}
		}

		private void RequestAvatarArticleHairShort () {
			if (AvatarArticles.Instance.avatarCharacters [1].avatarGlassOrHairShort == null) {
				string data = JsonTags.GetAvatarArticleAvailableRequest ("3", 1).ToString ();
				DispatcherRequest request = new DispatcherRequest ("avatar_available_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, RequestAvatarArticleOwned);
			} else {
				RequestAvatarArticleOwned ();
			}
		}

		private void RequestAvatarArticleOwned () {
			string data = JsonTags.GetAvatarArticleOwnedRequest ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("avatar_owned_articles", data, C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, FetchGlobalLeaderBoard);
		}

		private void FetchGlobalLeaderBoard () {
			// Writes the avatar article cache to its file, so the null checks in the article steps
			// can skip slots on later launches.
			AvatarArticles.Instance.SaveData ();
			string data = JsonTags.GetGlobalLeaderBoardRequest ().ToString ();
			DispatcherRequest request = new DispatcherRequest ("global_ranking", data, C.RESPONSE_TYPE_IMMEDIATE);
			GCDispatcher.Instance.SendRequest (request, UpdateAnyPendingIABVerification);
		}

		private void UpdateAnyPendingIABVerification () {
			// A stored purchase token is re-sent for verification with a null callback, so the
			// chain does not wait for that reply and goes straight on to onGetUserData.
			if (!string.IsNullOrEmpty (C.IABToken)) {
				string data = JsonTags.GetIABVerifyPurchaseRequest (C.IABToken, C.SKU_ID).ToString ();
				DispatcherRequest request = new DispatcherRequest ("verify_purchase", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, null);
			}
			onGetUserData ();
		}

		private void onGetUserData () {
			UserInfo userInfo = UserInfo.Instance;
			// A player with no avatar info gets the first avatar type's default dress, and
			// set_user_data saves it to the server before finishing; otherwise the chain finishes
			// at once.
			if (string.IsNullOrEmpty (userInfo.playerInfo.avatarInfo.info)) {
				userInfo.playerInfo.avatarInfo.info = AvatarData.Instance.GetAvatarDefaultDress ();
				string data = JsonTags.SetUserDataRequest ().ToString ();
				DispatcherRequest request = new DispatcherRequest ("set_user_data", data, C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, onAllDone);
			} else
				onAllDone ();
		}

		private void onAllDone () {

			NetworkInfo info = NetworkInfo.Instance;
			// If the network info says the user was in a room, the splash stays up and a join_room
			// request is sent; otherwise the splash is swapped for the main screen and
			// update_inquiry is sent without waiting for a reply.
			if (info.gCAddress.isUserInRoom)
			{
				CDebug.GServer.Log (" Join Prev Room  "+info.gCAddress.roomId);
				DispatcherRequest joinRoomRequest = new DispatcherRequest ("join_room", 2);
				GCDispatcher.Instance.SendRequest (joinRoomRequest, onJoinRoomDone);
			}
			else
			{
				UIManager.Instance.toggleUI (ScreenInfo.Splash, ScreenInfo.MainScreen);
				string data = JsonTags.GetUpdateInquiryRequest ().ToString ();
				DispatcherRequest request = new DispatcherRequest ("update_inquiry",data,C.RESPONSE_TYPE_IMMEDIATE);
				GCDispatcher.Instance.SendRequest (request, null);
			}

		}

		private void onJoinRoomDone ()
		{
			UIManager.Instance.hideUI (ScreenInfo.Splash);
			// isJoinRoomDone is read from UserInfo after the join_room reply. On success the poker
			// prefab at PokerData's resource path is instantiated; on failure the main screen is
			// shown instead.
			if (UserInfo.Instance.isJoinRoomDone)
				Instantiate (Resources.Load <GameObject>(PokerData.Instance.pokerResourcePath));
			else
			{
				CDebug.GServer.Log (" Prev Room Joining Failed ");
				UIManager.Instance.showUI (ScreenInfo.MainScreen);
			}
		}
	}
}
