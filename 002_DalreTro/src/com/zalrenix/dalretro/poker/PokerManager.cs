/*
 * Runs one poker table scene. When it wakes, it subscribes to the server event stream and starts
 * the ambience sound. When it starts, it seats the dealer and builds the table from the shared
 * RefreshTableInfo singleton. Each server message arrives as a type string in
 * handleServerResponse, which picks a handler. That handler reads the RefreshTableInfo and
 * UserInfo singletons and pushes their data into seat zones and UIManager screens. Avatars are
 * loaded from Resources paths kept in AvatarData and attached to seat chairs, and OnDestroy
 * removes the listener and clears the cached players.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DalreTro.UI;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.fb;
using com.zalrenix.dalretro.server;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.poker
{
	public class PokerManager : MonoBehaviour, ICasino, IPoker
	{
		public TableZone tableZone;
		public AudioSource pokerAmbienceSound;
		/// <summary>
		/// These flip between 0 and 1 each time a new avatar is created. The male counter is used
		/// for type index 0 and the female counter for any other type index, so two players of the
		/// same group seated one after another get different soundType values.
		/// </summary>
		private int maleSoundIndex = 0;
		private int femaleSoundIndex = 0;
		static Dictionary<string,int> dicSound;
		static Dictionary<string,int> dicFemaleSound;
		void Awake()
		{
			// Paired with RemoveListener in OnDestroy, so a destroyed manager stops receiving
			// server events.
			GCHandler.gCServerEvent.AddListener (handleServerResponse);
			CDebug.Sysouts.Log ("ATTACHED");
			if (C.isMusic) 
			{
				pokerAmbienceSound.Play();
			}
			// Assigned even when music is off and playback was not started.
			PokerInGameSound.ambientSoundAudioSource = pokerAmbienceSound;
		}
		void Start(){
			// The dealer is seated before the table data is applied, and only once per scene,
			// since handleRefreshTable does not call this again.
			placeDealerOnSeat();
			handleRefreshTable();
		}

		public void placeDealerOnSeat() {
			AvatarData avatarData = AvatarData.Instance;
			string avatarFbxPath = avatarData.avatarTypes [avatarData.dealerTypeIndex].fbxPath;
			Transform dealerAvatar = Resources.Load<Transform> (avatarFbxPath);
			SeatZone seatZone = tableZone.dealerSeatZone;
			Transform tempDealer = Instantiate (dealerAvatar);
			tempDealer.SetParentReset (seatZone.onChair);
			tempDealer.gameObject.AddComponent<PokerDealer>();
		}

		/// <summary>
		/// Finds the player by playerIndex, refreshes that seat's profile and pot, then keeps the
		/// avatar already on the chair if its avatarInfo compares equal with ==. Otherwise the old
		/// avatar is destroyed and a new one is built from the avatar type's Resources path.
		/// </summary>
		public void placePlayerOnSeat(int playerIndex) {
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			PlayerInfo pInfo = refreshTableInfo.playersInfo [playerIndex];
			SeatZone seatZone = tableZone.seatsZone[pInfo.seatIndex];

			UIManager.Instance.showUI(ScreenInfo.MyProfileInfo(pInfo));

			// The pot is updated before the early return, so a player who stays seated still gets
			// a fresh stack display.
			seatZone.stackManager.updatePot(pInfo.playingMoney, refreshTableInfo.tableStake);

			PokerPlayer pokerPlayer = seatZone.onChair.GetComponentInChildren<PokerPlayer>();
			if (pokerPlayer != null) {
				// Returning here also skips the sound assignment, so a seated player keeps its
				// soundType and neither counter moves.
				if (pokerPlayer.avatarInfo == pInfo.avatarInfo) {
					return;
				} else {
					Destroy(pokerPlayer.gameObject);
				}
			}

			AvatarType pAvatarType = AvatarData.Instance.avatarTypes [pInfo.avatarInfo.typeIndex];
			Transform playerTypeRef = Resources.Load<Transform> (pAvatarType.fbxPath);
			Transform tempPlayer = Instantiate (playerTypeRef);
			// Passing false keeps the prefab's local position, rotation and scale, now relative to
			// the chair.
			tempPlayer.SetParent (seatZone.onChair, false);
			tempPlayer.gameObject.AddComponent<PokerPlayer>();
			// For example, three male players seated in order get soundType 0, then 1, then 0
			// again.
			if(pInfo.avatarInfo.typeIndex == 0)
			{
				if(maleSoundIndex == 0)
				{
					((PokerPlayer)tempPlayer.GetComponent("PokerPlayer")).soundType = maleSoundIndex;
					maleSoundIndex = 1;
				}
				else
				{
					((PokerPlayer)tempPlayer.GetComponent("PokerPlayer")).soundType = maleSoundIndex;
					maleSoundIndex = 0;
				}
			}
			else
			{
				if(femaleSoundIndex == 0)
				{
					((PokerPlayer)tempPlayer.GetComponent("PokerPlayer")).soundType = femaleSoundIndex;
					femaleSoundIndex = 1;
				}
				else
				{
					((PokerPlayer)tempPlayer.GetComponent("PokerPlayer")).soundType = femaleSoundIndex;
					femaleSoundIndex = 0;
				}
			}



		}

		void OnDestroy(){
			GCHandler.gCServerEvent.RemoveListener (handleServerResponse);
			RefreshTableInfo.Instance.playersInfo.Clear();
		}
		private void handleServerResponse(string responseType){

			// Response types that are not listed fall through without any action.
			switch (responseType) {
			case "refresh_table":
				CDebug.Sysouts.Log("SWITCHHHHHHHHHH");
					handleRefreshTable();
			 		break;
			case "user_joined":
				handleUserJoined();
				break;
			case "user_chat":
				handleUserChat();
				break;
			case "user_left":
				handleUserLeft ();
				break;

			case "start_game":
				handleStartGame ();
				break;

			case "player_turn":
				handlePlayerTurn ();
				break;

			case "dealer_action":
				handleDealerAction ();
				break;

			case "player_action":
				handlePlayerAction ();
				break;

			case "game_over":
				handleGameOver ();
				break;

			case "kick_user":
				handleKickUser ();
				break;


			case "tournament_over":
				handleTournamentOver ();
				break;
			}
		}

		private void handleRefreshTable(){
			UIManager.Instance.showUI(ScreenInfo.PokerHud);
			UIManager.Instance.showUI(ScreenInfo.GetSoundToggleInfo);
			updateHudDisplay ();
			// There is one entry per seat for six seats. An entry stays -1 unless a player sits
			// there, and then it holds that seat's own index. Players at seats 0 and 4 give
			// {0,-1,-1,-1,4,-1}.
			int[] occupiedSeats = {-1,-1,-1,-1,-1,-1};
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			// With no cached players, a refresh is requested from the server. Its reply comes back
			// as "refresh_table" and runs this method again.
			if (refreshTableInfo.playersInfo.Values.Count == 0)
				GetRefreshTable ();
			foreach (PlayerInfo pInfo in refreshTableInfo.playersInfo.Values) {
				placePlayerOnSeat(pInfo.playerIndex);
				occupiedSeats[pInfo.seatIndex] = pInfo.seatIndex;
			}
			UpdateTableColor(refreshTableInfo.tableColor);
			UpdateEmptySeats(occupiedSeats);
		}

		/// <summary>
		/// For every seat still marked -1, except index 3, a leftover avatar under the first avatar
		/// target is destroyed, the pot is zeroed and the seat's profile UI is cleared. Seat 3 is
		/// never cleared here.
		/// </summary>
		private void UpdateEmptySeats(int[] occupiedSeats) {
			int length = occupiedSeats.Length;
			for (int i = 0; i<length; i++) {
				if (occupiedSeats[i] == -1) {
					if (i != 3) {
						SeatZone seatZone = tableZone.seatsZone[i];
						Transform pokerPlayer = seatZone.avatarTargets[0].childCount>0 ? 
							seatZone.avatarTargets[0].GetChild(0) : null;
						if (pokerPlayer != null) {
							Destroy(pokerPlayer.gameObject);
							SeatZone seatZone2 = tableZone.seatsZone[i];
							seatZone2.stackManager.updatePot(0, RefreshTableInfo.Instance.tableStake);
							UIManager.Instance.updateUI(ScreenInfo.GetClearProfileInfo(i));
						}
					}
				}
			}
		}

		private void handleUserJoined(){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			foreach (PlayerInfo pInfo in refreshTableInfo.playersInfo.Values) {
				updateHudDisplay(pInfo);
				placePlayerOnSeat(pInfo.playerIndex);
				UIManager.Instance.updateUI(ScreenInfo.GetDisplayPicInfo(pInfo));
			}
		}

		private void handleUserChat(){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;

			foreach (PlayerInfo pInfo in refreshTableInfo.playersInfo.Values) {
				// Only players with a pending message get a chat bubble. Emptying chatMsg
				// afterwards stops the same message from showing again on the next user_chat
				// event.
				if(string.IsNullOrEmpty(pInfo.chatMsg))
					continue;
				SeatZone seatZone = tableZone.seatsZone[pInfo.seatIndex];

				seatZone.popupManager.showUI(ScreenInfo.ChatInfo(pInfo));

				pInfo.chatMsg = string.Empty;
			}
		}

		private void handleUserLeft(){
			// The seats of everyone in playerLeftList are cleared first. If the local user is
			// among them, this manager is destroyed and the HUD is swapped for the main screen.
			onLeaveTable ();
			UserInfo userInfo = UserInfo.Instance;
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			if (refreshTableInfo.playerLeftList.Contains(userInfo.playerInfo)) {
				Destroy(gameObject);
				UIManager.Instance.toggleUI(ScreenInfo.PokerHud, ScreenInfo.MainScreen);
			}
		}

		private void handleStartGame(){
			updateHudDisplay();
		}

		private void handlePlayerTurn(){
		
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			// targetPlayerIndex is the key of the player whose turn it is, used as a key of
			// playersInfo.
			PlayerInfo pInfo = refreshTableInfo.playersInfo[refreshTableInfo.targetPlayerIndex];
			updateHudDisplay (pInfo);
		}

		private void handleDealerAction(){
		
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;

			// Only "show_cards" is acted on; other dealer actions are ignored.
			switch (refreshTableInfo.dealerAction) {
			case "show_cards":
				onShowCards ();
				break;
			}
		
		}

		private void handlePlayerAction(){
			int playerIndex = RefreshTableInfo.Instance.targetPlayerIndex;
			updateHudDisplay (playerIndex);
		}

		private void handleGameOver(){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			foreach (PlayerInfo pInfo in refreshTableInfo.playersInfo.Values) {
				// A WinnerInfo is shown for each winning seat, so several winners each get one.
				if(pInfo.gameResult.isWin)
					UIManager.Instance.showUI(new WinnerInfo(pInfo.seatIndex));
			}

			UIManager.Instance.showUI(ScreenInfo.DealerWinMsg);

			UIManager.Instance.updateUI(ScreenInfo.GetUserStateInfo);
		}

		private void handleKickUser(){
			onLeaveTable ();
			UserInfo userInfo = UserInfo.Instance;
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			if (refreshTableInfo.playerLeftList.Contains(userInfo.playerInfo)) {
				Destroy(gameObject);
				UIManager.Instance.toggleUI(ScreenInfo.PokerHud, ScreenInfo.MainScreen);
			}
		}

		private void handleTournamentOver(){
			CDebug.Warn(" Handle Tournamet Over is Not Implemented ");
		}

		private void UpdateTableColor(string hexString) {
			Color color = tableZone.gameObject.GetComponent<Renderer> ().material.color;
			Color.TryParseHexString (hexString, out color);
			tableZone.gameObject.GetComponent<Renderer> ().material.color = color;
		}

		/// <summary>
		/// Refreshes every cached player's profile, action and display picture screens, then the
		/// local user's state screen.
		/// </summary>
		private void updateHudDisplay(){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			foreach (PlayerInfo pInfo in refreshTableInfo.playersInfo.Values) {
				updateHudDisplay(pInfo, true);
				UIManager.Instance.updateUI(ScreenInfo.GetDisplayPicInfo(pInfo));
			}
			if (!(UserInfo.Instance.playerInfo.isActive)) {
				UIManager.Instance.updateUI(ScreenInfo.GetUserStateInfo);
			} else {
				UIManager.Instance.updateUI(ScreenInfo.GetUserStateInfo);
			}
		}

		private void updateHudDisplay(int playerIndex){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			PlayerInfo pInfo = refreshTableInfo.playersInfo[playerIndex];
			updateHudDisplay(pInfo);
		}

		/// <summary>
		/// Shows the player's profile screen and updates its action screen.
		/// </summary>
		private void updateHudDisplay(PlayerInfo pInfo, bool isForAll=false){
			UIManager.Instance.showUI(ScreenInfo.MyProfileInfo(pInfo));

			UIManager.Instance.updateUI(ScreenInfo.MyActionInfo(pInfo));
		}

		private void onShowCards(){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			PlayerInfo pInfo = refreshTableInfo.playersInfo[refreshTableInfo.targetPlayerIndex];
			int i = 0;
			// i gives each card its slot at the player's seat, so two cards go to slots 0 and 1.
			// Each sprite is loaded by the lowercased card string under the thumbnail folder.
			foreach (string card in pInfo.cards) {
				string cardThumbnailPath = "cards_thumbnail/" + card.ToLower();
				Sprite cardThumbnail = Resources.Load<Sprite> (cardThumbnailPath);
				UIManager.Instance.showUI(ScreenInfo.ShowCard(pInfo.seatIndex, i++, cardThumbnail));
			}
		}

		private void onLeaveTable(){
			RefreshTableInfo refreshTableInfo = RefreshTableInfo.Instance;
			foreach (PlayerInfo pInfo in refreshTableInfo.playerLeftList) {
				// Each departed player's seat has its pot set to zero and its profile screen
				// hidden.
				SeatZone seatZone = tableZone.seatsZone[pInfo.seatIndex];
				seatZone.stackManager.updatePot(0, refreshTableInfo.tableStake);
				UIManager.Instance.hideUI(ScreenInfo.MyProfileInfo(pInfo));
			}
		}

		public void GetRefreshTable()    
		{     
			string refreshtableRequest =  JsonTags.GetRefreshTableRequest().ToString();
			// The request type "refresh_table" is the same string that handleServerResponse
			// matches for the reply.
			DispatcherRequest dispacthrequest = new DispatcherRequest("refresh_table",refreshtableRequest,4|1|2);
			GCDispatcher.Instance.SendRequest(dispacthrequest);

		}

		private void FetchImage(PlayerInfo pInfo){

			// Loads the picture from imageURL in a coroutine. When a texture arrives, it is stored
			// on pInfo as a sprite cut from a 215 by 222 rectangle at the texture's origin, with
			// its pivot centred.
			StartCoroutine(FbUtil.LoadPictureUrl(pInfo.imageURL, delegate(Texture texture) {
				if (texture != null) {
					Rect rect = new Rect(0, 0, 215, 222);
					pInfo.image = Sprite.Create((Texture2D)texture, rect, new Vector2(0.5f, 0.5f));
				}
			}));
		}


	}
}
