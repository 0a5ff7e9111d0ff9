/*
 * Drives the dealer avatar at a poker table by reacting to server event strings. It builds the
 * avatar and deck in Start, and then each event reads the shared state in
 * RefreshTableInfo.Instance and moves cards, table buttons and pot amounts to match. Refresh and
 * start events return cards to the deck with pushCards and then lay them out again at once. A deal
 * event only sets an Animator trigger. The card moves are done by placeHoleCard and
 * placeCommunityCard, which pop a card from the same deck, animate it with moveCard and play a
 * sound.
 */
namespace com.zalrenix.dalretro.poker {
	using UnityEngine;
	using UnityEngine.Events;
	using System.Collections;
	using System.Collections.Generic;

	using DalreTro.UI;

	using com.zalrenix.dalretro.util;
	using com.zalrenix.dalretro.data;
	using com.zalrenix.dalretro.server;

	using com.zalrenix.dalretro.casino;

	public class PokerDealer : MonoBehaviour, ICasino, IPoker, IDealer {
		public const int PLAYER_CARD_COUNT = 2;
		public const int COMMUNITY_CARD_COUNT = 5;

		AvatarInfo avatarInfo;
		AvatarBodyParts avatarBody;

		/// <summary>
		/// Deck transform created in Start under the dealer's left wrist. It is null until then,
		/// and every card path pops from it or pushes to it.
		/// </summary>
		Transform deckObj;

		TableZone tableZone;
		PokerManager pManager;

		AudioSource audioSource;

        void Awake() {
			// The listener is registered in Awake, so events that arrive before Start are still
			// received. It is removed in OnDestroy.
			GCHandler.gCServerEvent.AddListener (handleServerResponse);

			// PokerManager must sit on the root object. tableZone is read from it once here and
			// used by every card and pot method.
			pManager = transform.root.GetComponent<PokerManager> ();
			tableZone = pManager.tableZone;
		}

		void Start() {
			var data = AvatarData.Instance;

			avatarInfo = new AvatarInfo (data.dealerInfo, data.dealerTypeIndex);
			MyAvatarBuilder.Build (transform, avatarInfo, AvatarAnim.DEALER);
			avatarBody = MyAvatarBuilder.GetBodyParts (transform, data.dealerTypeIndex);

			var iPokerData = PokerData.Instance;
			deckObj = DeckPool.NewDeck (avatarBody.leftWrist, iPokerData.card.smithDeckOffset);

			// A refresh received before the deck existed was ignored, so with more than one player
			// already known the table is rebuilt here.
			if (RefreshTableInfo.Instance.playersInfo.Count > 1) {
				handleRefreshTable ();
			}

			AddAudioSource ();
		}

		void OnDestroy() {
			GCHandler.gCServerEvent.RemoveListener (handleServerResponse);
		}

		void AddAudioSource() {
			audioSource = gameObject.AddComponent<AudioSource> ();
		}

		void handleServerResponse(string responseType) {
			switch (responseType) {
				case "refresh_table":
					handleRefreshTable ();
					break;

				case "start_game":
					handleStartGame ();
					break;

				case "dealer_action":
					handleDealerAction ();
					break;

				case "player_turn":
					handlePlayerTurn ();
					break;

				case "game_over":
					handleGameOver ();
					break;

				case "rejoin_table":
					HandleRejoinTable ();
					break;
			}
		}


		void handleRefreshTable() {
			// Returns early until Start has created the deck.
			if (deckObj == null) return;
			updateTableCards ();
			placeTableButton ();

			var rTableInfo = RefreshTableInfo.Instance;
			updatePotAmount (rTableInfo.potAmount);
		}

		void handleStartGame() {
			collectTableCards ();

			updatePotAmount (0);
			placeTableButton ();
		}

		void handleDealerAction() {
			var rTableInfo = RefreshTableInfo.Instance;
			switch (rTableInfo.dealerAction) {
				case "hole_cards":
					distributeHoleCards ();
					break;

				case "show_community_cards":
					distributeCommunityCards ();
					break;
			}
		}

		void handlePlayerTurn() {
			var rTableInfo = RefreshTableInfo.Instance;

			tableZone.tablePotManager.collectActionMoney(rTableInfo.potAmount);
			// Only the HUD figure is refreshed here. The pot stack is not updated through
			// updatePotAmount.
			UpdateHudDisplay (rTableInfo.potAmount);
		}

		void handleGameOver() {
			var rTableInfo = RefreshTableInfo.Instance;
			tableZone.tablePotManager.collectActionMoney (rTableInfo.potAmount);

			var potAmount = rTableInfo.potAmount;
			var playersInfo = rTableInfo.playersInfo;
			foreach (var pInfo in playersInfo.Values) {
				if (pInfo.gameResult.payOut > 0) {
					// Each winner's payout is subtracted before distributing, so the amount passed
					// is what remains. For example, a 300 pot with payouts of 100 and then 200
					// passes 200 and then 0.
					potAmount -= pInfo.gameResult.payOut;
					tableZone.tablePotManager.distributePlayerMoney (pInfo, potAmount);
				}
			}
		}

		void HandleRejoinTable() {
			// A rejoin resets the table the same way as a new hand.
			handleStartGame ();
		}


		#region Recursive Methods

		void updateTableCards() {
			updateHoleCards ();
			udpateCommunityCard ();

			// Randomize deck
			var deckPool = DeckPool.Instance;
			// Shuffles what is left in the deck after the hole and community cards have been taken
			// from it.
			deckPool.shuffleDeck (deckObj);
		}

		void collectTableCards() {
			var seatsZone = tableZone.seatsZone;
			foreach (var sZone in seatsZone) {
				pushCards (sZone.card);
				pushCards (sZone.showCardBag);

				sZone.hideBendCards ();
			}

			// Community card
			var commCard = tableZone.communityCard;
			pushCards (commCard);
		}

		void updateHoleCards() {
			var pData = PokerData.Instance;

			var rTableInfo = RefreshTableInfo.Instance;
			var pInfos = rTableInfo.playersInfo;
			var seatsZone = tableZone.seatsZone;
			foreach (var pInfo in pInfos.Values) {
				int seat = pInfo.seatIndex;
				// The card count comes from the server's list for that player.
				int numOfCards = pInfo.cards.Count;

				var sZone = seatsZone [seat];
				// Cards and bend cards left from the last layout are cleared first, so a repeated
				// refresh does not pile extra cards on the seat.
				pushCards (sZone.card);
				sZone.hideBendCards ();
				pushCards (sZone.showCardBag);

				// Place cards on hand
				for (int i = 0; i < numOfCards; i++) {

					var card = DeckPool.Instance.popCard (deckObj);
					card.SetParentReset(sZone.card);

					var gap = pData.card.holeAction.gap;
					// Card i sits i gaps from the seat anchor, so the second card sits one gap
					// away.
					card.position += gap * i;

					// For the user's own seat, the plain card is hidden and the matching bend card
					// shows the face. Other players' cards get no texture.
					if (pInfo == UserInfo.Instance.playerInfo) {
						// Load user cards
						card.gameObject.SetActive(false);

						var holeCard = pInfo.cards[i];
						var bendCard = sZone.bendCards[i];
						bendCard.gameObject.SetActive(true);
						loadTextureOnCard(bendCard.gameObject, holeCard);
					}
				}
			}
		}

		void udpateCommunityCard() {
			var commCard = tableZone.communityCard;
			// Clears the old community cards, then lays one face-up card for each value the server
			// reports.
			pushCards (commCard);

			var pData = PokerData.Instance;

			var commCards = RefreshTableInfo.Instance.communityCards;
			int numOfCards = commCards.Count;
			for (int i = 0; i < numOfCards; i++) {
				var card = DeckPool.Instance.popCard (deckObj);
				card.SetParentReset(commCard);

				var cardValue = commCards [i];
				loadTextureOnCard (card.gameObject, cardValue);

				var gap = pData.card.communityAction.gap;
				card.position += gap * i;
			}
		}

		void pushCards(Transform parent) {
			// The count is read once and child 0 is taken on every pass. This relies on pushCard
			// moving that child off parent.
			int numOfChild = parent.childCount;
			for (int i = 0; i < numOfChild; i++) {
				DeckPool.Instance.pushCard (deckObj, parent.GetChild (0));
			}
		}

		#endregion

		void distributeHoleCards() {
			CDebug.Poker.Log ("Distribute Hole Cards");

			var rTableInfo = RefreshTableInfo.Instance;
			var pInfos = rTableInfo.playersInfo;

			// The small blind player's seat decides which dealing animation is chosen.
			var seat = pInfos [rTableInfo.sbPlayerIndex].seatIndex;
			// playerChart maps a seat to a player index, so these flags test whether seat 1 or 2,
			// or seat 4 or 5, holds a player.
			bool isDealLeft = pInfos.ContainsKey (rTableInfo.playerChart [1]) || pInfos.ContainsKey (rTableInfo.playerChart [2]);
			bool isDealRight = pInfos.ContainsKey (rTableInfo.playerChart [4]) || pInfos.ContainsKey (rTableInfo.playerChart [5]);

			// An active user gets the trigger set that includes the user's seat, and otherwise the
			// set without it is used.
			if (UserInfo.Instance.playerInfo.isActive) {
				TriggerDealerNormalAnimation (seat, isDealRight, isDealLeft);
			} else {
				TriggerDealerWithoutUserAnimation (seat, isDealRight, isDealLeft);
			}
		}

		void TriggerDealerWithoutUserAnimation(int sBSeatIndex, bool isDealLeft, bool isDealRight) {
			string triggerName = null;
			// Seats 0 and 3 have no case here, so triggerName stays null and setTrigger only logs
			// a warning.
			switch (sBSeatIndex) {
				case 1:	// Left most seat
				case 2:	// Left corner seat
					if (isDealLeft && isDealRight) {
						triggerName = "d_cd_31";
					} else {
						triggerName = "d_cd_3";
					}
					break;
				case 4:	// Right corner seat
				case 5:	// Right most seat
					if (isDealRight && isDealLeft) {
						triggerName = "d_cd_13";
					} else {
						triggerName = "d_cd_1";
					}
					break;
			}

			setTrigger (triggerName);
		}

		void TriggerDealerNormalAnimation(int sBSeatIndex, bool isDealLeft, bool isDealRight) {
			string triggerName = null;
			// Seat 3 has no case here, and setTrigger rejects the null name.
			switch (sBSeatIndex) {
				case 0:
					if (isDealLeft && isDealRight) {
						triggerName = "d_cd_231";
					} else if (isDealLeft) {
						triggerName = "d_cd_21";
					} else if (isDealRight) {
						triggerName = "d_cd_23";
					}
					break;
				case 1:	// Left most seat
				case 2:	// Left corner seat
					if (isDealLeft) {
						triggerName = "d_cd_312";
					} else {
						triggerName = "d_cd_32";
					}
					break;
				case 4:	// Right corner seat
				case 5:	// Right most seat
					if (isDealRight) {
						triggerName = "d_cd_123";
					} else {
						triggerName = "d_cd_12";
					}
					break;
			}

			setTrigger (triggerName);
		}

		void distributeCommunityCards() {
			string triggerName = null;

			var rTableInfo = RefreshTableInfo.Instance;
			int numOfCards = rTableInfo.communityCards.Count;
			// The trigger follows how many community cards the server reports now. Any count other
			// than 3, 4 or 5 leaves no trigger.
			switch(numOfCards) {
				case 3: 	// Flop
					triggerName = "d_cc_123";
					break;
				
				case 4: 	// Turn
					triggerName = "d_cc_4";
					break;
				
				case 5: 	// River
					triggerName = "d_cc_5";
					break;
			}

			setTrigger (triggerName);
		}

		void setTrigger(string triggerName) {
			if (string.IsNullOrEmpty (triggerName)) {
				CDebug.Warn ("Set Trigger Name is empty");
				return;
			}

			var animator = GetComponent<Animator> ();
			// Resetting first clears any trigger still pending from an earlier call.
			animator.ResetTrigger (triggerName);
			animator.SetTrigger (triggerName);
		}

		void updatePotAmount(double potAmount) {
			var stackManager = tableZone.tablePotManager.stackManager;
			stackManager.updatePot (potAmount);

			UpdateHudDisplay (potAmount);
		}


		void placeTableButton() {
			var rTableInfo = RefreshTableInfo.Instance;
			// Equal indexes mean there are no separate blind seats, so the buttons are not moved.
			if (rTableInfo.sbPlayerIndex == rTableInfo.bbPlayerIndex) {
				return;
			}

			var sbPInfo = rTableInfo.playersInfo [rTableInfo.sbPlayerIndex];
			var bbPInfo = rTableInfo.playersInfo [rTableInfo.bbPlayerIndex];

			Vector3 sbTargetPos = tableZone.seatsZone [sbPInfo.seatIndex].buttonZone.position;
			Vector3 bbTargetPos = tableZone.seatsZone [bbPInfo.seatIndex].buttonZone.position;

			var pData = PokerData.Instance;
			var buttonSpeed = pData.tableButtonSpeed;
			// Both buttons glide at the same speed to their seats' button zones, as two coroutines
			// running side by side.
			StartCoroutine (C.LerpObj (tableZone.sbButton, sbTargetPos, buttonSpeed));
			StartCoroutine (C.LerpObj (tableZone.bbButton, bbTargetPos, buttonSpeed));
		}

		void UpdateHudDisplay(double potAmount) {
			UIManager.Instance.showUI (ScreenInfo.PotAmount(potAmount));
		}

		#region ICasino Implementation

		/*
		 * Player Card 
		 * first digit is the player position
		 * second digit is the cardNum
		 * Eg PC01 is player position 0 and  1st card of the same player
		 */
		public void placeHoleCard(int seatCard) {
			var rTableInfo = RefreshTableInfo.Instance;

			var cAction = PokerData.Instance.card.holeAction;

			// seatCard packs the seat and the card index as two decimal digits. For example, 41
			// gives seat 4 and card index 1, which is placed one gap from the seat anchor.
			int seatIndex = seatCard / 10;
			int cardIndex = seatCard % 10;
									
			var playerChart = rTableInfo.playerChart;
			int playerIndex = playerChart [seatIndex];

			var players = rTableInfo.playersInfo;
			// Seats with no player, or with an inactive one, get no card.
			if (!players.ContainsKey (playerIndex) || !players [playerIndex].isActive) {
				return;
			}
			
			var sZone = tableZone.seatsZone [seatIndex];
			var target = sZone.card;
			var card = DeckPool.Instance.popCard (deckObj);
			// Keeping the world pose lets the card start in the dealer's hand and travel to the
			// seat.
			card.SetParent (target, true);

			Vector3 position = target.position;
			position += cAction.gap * cardIndex;
			var targetInfo = new WorldInfo (position, target.localScale, target.rotation);

			// The face is shown only after the card arrives, and only for the user's own player
			// index, by swapping in the bend card.
			StartCoroutine (moveCard (card, cAction, targetInfo, delegate {
				//Load user cards in local
				var uInfo = UserInfo.Instance;
				if (playerIndex == uInfo.playerInfo.playerIndex) {
					// Load user cards
					card.gameObject.SetActive(false);

					var holeCard = uInfo.playerInfo.cards[cardIndex];
					var bendCard = sZone.bendCards[cardIndex];
					bendCard.gameObject.SetActive(true);
					loadTextureOnCard(bendCard.gameObject, holeCard);
				}
			}));

			PlaySound ("distribute_hole_cards");
		}

		public void placeCommunityCard(int cardNum) {
			var rTableInfo = RefreshTableInfo.Instance;
			var cAction = PokerData.Instance.card.communityAction;

			// Get Card
			var card = DeckPool.Instance.popCard (deckObj);
			card.SetParent (tableZone.communityCard, true);

			// Update card
			string cardValue = rTableInfo.communityCards [cardNum];
			loadTextureOnCard (card.gameObject, cardValue);

			// Set target
			var target = tableZone.communityCard;
			var rotation = target.rotation;
			var scaling = target.localScale;
			// The card with index 3 lies three gaps from the anchor.
			var position = target.position + cAction.gap * cardNum;
			var targetInfo = new WorldInfo (position, scaling, rotation);

			// Move card
			StartCoroutine(moveCard (card, cAction, targetInfo));

			PlaySound ("distribute_community_cards");
		}

		IEnumerator moveCard (Transform card, CardAction cAction, WorldInfo target, UnityAction onCompleted = null) {
			float speed = cAction.Speed, rotationSpeed = cAction.rotationSpeed, scaleSpeed = cAction.scalingSpeed;

			// Steps once per frame until equallTo reports that the card matches the target.
			// Position and scale move by speed times frame time, while rotation turns by a fixed
			// angle each frame.
			while (!target.equallTo (card)) {
				card.position = Vector3.MoveTowards (card.position, target.position, speed * Time.deltaTime);
				card.rotation = Quaternion.RotateTowards (card.rotation, target.rotation, rotationSpeed);
				card.localScale = Vector3.MoveTowards (card.localScale, target.scaling, scaleSpeed * Time.deltaTime);

				yield return null;
			}

			// The callback runs only once the card has arrived.
			if (onCompleted != null) {
				onCompleted ();
			}
		}
			
		void loadTextureOnCard(GameObject cardObj, string value) {
			var mRenderer = cardObj.GetComponent<MeshRenderer> ();

			// Textures are loaded from Resources under deck_cards and named by the lowercased card
			// value. If the renderer or the texture is missing, a warning is logged and the card
			// is left unchanged.
			string path = "deck_cards/" + value.ToLower ();
			Texture cardTexture = Resources.Load<Texture> (path);
			if (mRenderer == null || cardTexture == null) {
				CDebug.Warn ("Load Texture On Cards Fails " + value);
				return;
			}

			mRenderer.material.mainTexture = cardTexture;
		}

		#endregion

		void PlaySound(string action) {
			PokerInGameSound.PlaySound (audioSource, action);
		}
	}
}
