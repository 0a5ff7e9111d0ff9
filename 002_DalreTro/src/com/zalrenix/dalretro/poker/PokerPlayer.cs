/*
 * Animates one seated avatar in response to server events and to calls that move its chips, cards
 * and chair. Awake subscribes to GCHandler's server event and finds the SeatZone, and Start builds
 * the avatar from the player mapped to that seat. Each event carries only a type name, and the
 * handler reads everything else from the shared RefreshTableInfo singleton. Handlers act only when
 * the table's target player sits in this seat, and they usually end by setting an Animator
 * trigger. The chip, card and chair methods are public and called from outside this file. Those
 * that finish call updatePlayer, which hides the local user's avatar and redraws the pot from the
 * player's playingMoney.
 */
using UnityEngine;
using System.Collections;
using DalreTro.UI;
using com.zalrenix.dalretro.server;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.util;
using System.Collections.Generic;

namespace com.zalrenix.dalretro.poker {

	public class PokerPlayer : MonoBehaviour {

		/// <summary>
		/// Found in Awake on this object or a parent. Its seatId is the key that every handler
		/// compares with the target player's seatIndex.
		/// </summary>
		public SeatZone seatZone;
		/// <summary>
		/// When true, the local user's avatar keeps its normal shader in Start instead of being
		/// turned invisible.
		/// </summary>
		public bool isCloneForTV = false;
		public int soundType;
		public AvatarInfo avatarInfo;
		/// <summary>
		/// Looked up by avatarInfo.typeIndex on each read, so it is only usable after Start has
		/// assigned avatarInfo.
		/// </summary>
		public AvatarType avatarType { get { return AvatarData.Instance.avatarTypes[avatarInfo.typeIndex];} }
		
		public const int LEFT_HAND = 0;
		public const int RIGHT_HAND = 1;
		AvatarBodyParts bodyParts;
		AudioSource audioSource;

		/// <summary>
		/// The listener added here is removed in OnDestroy, so a destroyed avatar stops receiving
		/// server events.
		/// </summary>
		void Awake () {
			GCHandler.gCServerEvent.AddListener(handleServerResponse);
			seatZone = GetComponentInParent<SeatZone>();
		}

		/// <summary>
		/// The seat is resolved to a player index through playerChart, so RefreshTableInfo must
		/// already hold this seat and its player, or the dictionary lookups throw
		/// KeyNotFoundException.
		/// </summary>
		void Start () {
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int playerIndex = table.playerChart[seatZone.seatId];
			PlayerInfo pInfo = table.playersInfo[playerIndex];

			MyAvatarBuilder.Build(transform, pInfo, AvatarAnim.PLAYER);
			bodyParts = MyAvatarBuilder.GetBodyParts(transform, pInfo);
			
			avatarInfo = pInfo.avatarInfo;
			MyAvatarBuilder.SetOnChairOffset(transform,avatarInfo);

			// Runs after the avatar is built, so the materials it changes are the built ones. The
			// local user's own avatar ends fully transparent.
			setUserTransparentShader();
			AddAudioSource();
		}

		void OnDestroy(){
			GCHandler.gCServerEvent.RemoveListener(handleServerResponse);
		}



		void InstantiatePlayerClone(){
			if(UserInfo.Instance.playerInfo.seatIndex == seatZone.seatId){
				
			}
		}


		/// <summary>
		/// Unrecognised type names fall through and are ignored. RefreshTableInfo must be updated
		/// before the event is raised, because the handlers read their details from it.
		/// </summary>
		private void handleServerResponse(string responseType){
			switch (responseType){

				case "player_action":
				handlePlayerAction();
				break;

				case "player_turn":
				handlePlayerTurn();
				break;
				
				case "dealer_action":
				handleDealerAction();
				break;

				case "game_over":
				handleGameOver();
				break;

				case "user_left":
				handleUserLeft();
				break;

				case "kick_user":
				handleKickUser();
				break;
			}
		}

		


		/// <summary>
		/// The local user's avatar is raised to alpha 0.2 while its action plays, and updatePlayer
		/// later drops it back to 0.
		/// </summary>
		void handlePlayerAction() {
			RefreshTableInfo table = RefreshTableInfo.Instance;
			PlayerInfo playerInfo = table.playersInfo[table.targetPlayerIndex];
			
			if(playerInfo.seatIndex != seatZone.seatId)
				return;

			setUserAlpha(.2f);
			triggerPlayerAction(playerInfo);
		}


		void handlePlayerTurn(){
			RefreshTableInfo table = RefreshTableInfo.Instance;
			PlayerInfo playerInfo = table.playersInfo[table.targetPlayerIndex];
			
			if(seatZone.seatId != playerInfo.seatIndex)
				return;
			
			// Vibrates only on the local user's own turn, and only when C.isViberate is set.
			if(C.isViberate && playerInfo.seatIndex == UserInfo.Instance.playerInfo.seatIndex)
				Handheld.Vibrate();
		}


		void handleDealerAction() {
			RefreshTableInfo table = RefreshTableInfo.Instance;
			switch(table.dealerAction){
				case "show_cards":
				triggerShowCards();
				break;
			}
		}

		void handleGameOver() {
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int playerIndex = table.playerChart[seatZone.seatId];
			PlayerInfo playerInfo = table.playersInfo[playerIndex];
			// The winning animation plays only for avatar type 0, but every winner gets the win
			// sound.
			if(playerInfo.gameResult.result == "win" &&  playerInfo.avatarInfo.typeIndex == 0){
				setTrigger("winning");
			}
			if(playerInfo.gameResult.result == "win")
				PokerInGameSound.PlaySound(audioSource, "win");
		}

		void handleKickUser() {
			handleUserLeft();
		}


		void handleUserLeft() {
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int playerIndex = table.playerChart[seatZone.seatId];

			// Destroys this avatar when the player index mapped to its seat appears in the leavers
			// list.
			foreach (PlayerInfo pInfo in table.playerLeftList) {
				if ( pInfo.playerIndex == playerIndex) {
					Destroy(gameObject);
				}
			}			
		}



		/// <summary>
		/// Picks an animation from the bet size in chips, which is ceil(actionMoney / small blind)
		/// capped at the table's capacity. With maxPullCoins 5, mediumBetCoins 20 and largeBetCoins
		/// 40: 0 chips gives check, 3 gives bet_bluechips, 12 gives bet_single, 30 gives
		/// bet_medium, and 50 gives bet_large if the player still has money.
		/// </summary>
		void triggerPlayerAction(PlayerInfo pInfo){
			PokerData data = PokerData.Instance;
			StackManager stackManager = seatZone.stackManager;

			int coinMaxPull = data.coin.maxPullCoins;
			int coinMediumBet = data.coin.mediumBetCoins;
			int coinLargeBet = data.coin.largeBetCoins;
			int playingChips = stackManager.getPlayingChipCount(pInfo.actionMoney);
			
			PokerInGameSound.PlayPokerPlayerSound(audioSource, pInfo.action, pInfo.avatarInfo.typeIndex, soundType);
			
			// Fold is tested before the chip count, so a fold never plays a bet animation. The
			// sound above plays for every action.
			if(pInfo.action == "fold"){
				setTrigger("fold");
				return;
			}
			
			if(playingChips == 0){
				setTrigger("check");
				return;
			}
			
			if(playingChips <= coinMaxPull){
				setTrigger("bet_bluechips");
				return;
			}
			
			if(playingChips > coinMaxPull && playingChips <= coinMediumBet){
				setTrigger("bet_single");
				return;
			}
			
			if(playingChips > coinMediumBet && playingChips <= coinLargeBet){
				setTrigger("bet_medium");
				return;
			}
			
			if(playingChips > coinLargeBet && pInfo.playingMoney != 0){
				setTrigger("bet_large");
				return;
			}
			
			// Reached only when the chips exceed largeBetCoins and playingMoney is 0. Smaller
			// all-ins took one of the earlier bet triggers.
			if(pInfo.playingMoney == 0 ){
				setTrigger("allin");
				return;
			}
		}

		void triggerShowCards(){
			RefreshTableInfo table = RefreshTableInfo.Instance;
			PlayerInfo playerInfo = table.playersInfo[table.targetPlayerIndex];
			// Skips other seats, and also the local user's own PlayerInfo, compared by reference.
			if(playerInfo.seatIndex != seatZone.seatId || playerInfo == UserInfo.Instance.playerInfo)
				return;

			string[] cards = playerInfo.cards.ToArray();

			int cardsCount = seatZone.card.childCount;
			// Always takes child 0, because each SetParent removes that card from seatZone.card.
			// Card i still receives cards[i] in order.
			for (int i = 0; i < cardsCount; i++) {
				Transform card = seatZone.card.GetChild(0);
				loadTextureOnCard(card.gameObject, cards[i]);
				card.SetParent(seatZone.showCardBag, true);
			}

			// The Animation is searched for on showCardBag and then upward through its parents.
			seatZone.showCardBag.GetComponentInParent<Animation>().Play();
			setTrigger("show_cards");
		}
		
		/// <summary>
		/// An empty name only logs a warning; otherwise the trigger is reset and then set on this
		/// object's Animator.
		/// </summary>
		void setTrigger(string triggerName) {
			if (string.IsNullOrEmpty(triggerName)){
				CDebug.Warn("Set Trigger Name is empty");
				return;
			}
			Animator playerAnim = GetComponent<Animator>();
			playerAnim.ResetTrigger(triggerName);
			playerAnim.SetTrigger(triggerName);
		}
		

		void loadTextureOnCard (GameObject cardObj, string value) {
			
			MeshRenderer mR = cardObj.GetComponent<MeshRenderer>();
			// The texture is loaded from a Resources path built from the lowercased card value, so
			// "AS" becomes "deck_cards/as". If the renderer or texture is missing, a warning is
			// logged and the card keeps its current texture.
			string textureName = "deck_cards/" + value.ToLower();
			Texture texture = Resources.Load<Texture>(textureName);
			if(mR == null || texture == null){
				CDebug.Warn("Load Texture On Cards Fails " + value);
				return;
			}
			
			mR.material.mainTexture = texture;
		}


		void setUserTransparentShader(){
			if(UserInfo.Instance.playerInfo.seatIndex == seatZone.seatId && !isCloneForTV){
				setTransparentShader();
			}
		}

		/// <summary>
		/// Renderer.materials returns per-renderer copies, so swapping the shader and zeroing alpha
		/// affects only this avatar.
		/// </summary>
		void setTransparentShader(){
			Renderer[] children;
			children = transform.GetComponentsInChildren<Renderer>();
			foreach(Renderer rend in children){
				foreach(Material mat in rend.materials){ 
					mat.shader = PokerData.Instance.playerShader;
					Color color = mat.color;
					mat.color = new Color(color.r, color.g, color.b, 0f);
				}
			}
		}

		/// <summary>
		/// Only the local user's own avatar changes alpha; other players' avatars are left as they
		/// are.
		/// </summary>
		void setUserAlpha(float value) {
			if(UserInfo.Instance.playerInfo.seatIndex == seatZone.seatId){
				setAlpha(value);
			}
		}

		void setAlpha(float mAlpha){
			Renderer[] children;
			children = transform.GetComponentsInChildren<Renderer>();
			foreach(Renderer rend in children){
				foreach(Material mat in rend.materials){ 
					Color color = mat.color;
					mat.color = new Color(color.r, color.g, color.b, mAlpha);
				}
			}
		}

		public void AddAudioSource(){
			audioSource = gameObject.AddComponent<AudioSource>();
		}

		/// <summary>
		/// Builds a bag of single coins for the current action and puts it in the playing hand. The
		/// coin count is ceil(actionMoney / small blind): actionMoney 30 with a small blind of 10
		/// gives 3 coins. The slot is then redrawn with its chips minus those pulled.
		/// </summary>
		public void pullCoins(int stackPositionIndex){
			PokerData data = PokerData.Instance;
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int pIndex = table.playerChart[seatZone.seatId];
			PlayerInfo pInfo = table.playersInfo[pIndex];
			Stake stake = table.tableStake;

			int pullCoins = (int) System.Math.Ceiling(pInfo.actionMoney / stake.sB);
			seatZone.stackManager.updateStack(stackPositionIndex, pullCoins, pInfo);

			Transform leftBag = BagPool.Instance.popBag();
			// The bag is placed at the slot first, so the coins are laid out from that slot before
			// the bag moves to the wrist.
			leftBag.SetParentReset(seatZone.stackManager.stacks[stackPositionIndex]);

			float coinHeight = data.coin.size.y;
			for (int i = 0; i < pullCoins; i++) {
				Transform stack = StackPool.Instance.popStack(0);
				stack.SetParentReset(leftBag);
				// The collider and kinematic Rigidbody let the coins ride with the hand until
				// throwCoins switches physics on. StackPool.pushStack removes both when the coins
				// are pooled again.
				stack.gameObject.AddComponent<BoxCollider>();
				Rigidbody rBody = stack.gameObject.AddComponent<Rigidbody>();
				rBody.isKinematic = true;
				// Stacks the coins downward, one coin height apart: coin 0 at the bag's origin,
				// coin 2 at two heights below it.
				stack.position = stack.position + i* Vector3.down * coinHeight;

			}

			// worldPositionStays is false, so the bag keeps its local pose relative to the wrist.
			leftBag.SetParent(bodyParts.playingWrist, false);
			avatarType.setStackInHand(leftBag);
		}

		public void throwCoins(int stackPositionIndex){
			PokerData data = PokerData.Instance;
			Transform leftBag = null;
			// Takes the first wrist child whose name contains "bag", moves it to stackZone keeping
			// its world pose, and releases each coin with physics toward stackZone.
			foreach (Transform v in bodyParts.playingWrist) {
				if( v.name.Contains("bag")){
					leftBag = v;
					leftBag.SetParent(seatZone.stackZone, true);
					leftBag.ResetOnlyParent();
					break;
				}
			}

			if (leftBag != null) {
				foreach (Transform stack in leftBag) {
					stack.LookAt(seatZone.stackZone);
					Rigidbody rBody = stack.GetComponent<Rigidbody>();
					rBody.isKinematic = false;	
					rBody.AddRelativeForce(data.coin.throwForce);
				}
			}
			// The pot redraw and the throw sound happen even when no bag was found.
			updatePlayer();
			PokerInGameSound.PlaySound(audioSource, "throw_coins");
		}

		/// <summary>
		/// Moves the chips of one slot toward the stake zone; the chip count comes from the
		/// player's currentMoney.
		/// </summary>
		public void moveSingleBet(int stackTableIndex){
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int pIndex = table.playerChart[seatZone.seatId];
			PlayerInfo pInfo = table.playersInfo[pIndex];

			Transform bag = BagPool.Instance.popBag();
			// Placed at the slot and then reparented to stackZone with its world pose kept, so the
			// bag starts where the chips are and moveBagForwarad slides it in.
			bag.SetParentReset(seatZone.stackManager.stacks[stackTableIndex]);
			bag.SetParent(seatZone.stackZone, true);

			seatZone.stackManager.updateStackIntoChips(bag, stackTableIndex, pInfo.currentMoney);
			StartCoroutine(moveBagForwarad(bag, new UnityEngine.Events.UnityAction(() => {
				updatePlayer();
			})));
			PokerInGameSound.PlaySound(audioSource, "all_in");
		}

		/// <summary>
		/// Gathers slots 0 to stackCount-1 into one bag, placed at slot 0.
		/// </summary>
		public void moveMediumBet(int stackCount){
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int pIndex = table.playerChart[seatZone.seatId];
			PlayerInfo pInfo = table.playersInfo[pIndex];

			Transform bag = BagPool.Instance.popBag();
			bag.SetParentReset(seatZone.stackManager.stacks[0]);
			bag.SetParent(seatZone.stackZone, true);

			for (int i = 0; i < stackCount; i++) {
				seatZone.stackManager.updateStackIntoChips(bag, i, pInfo.currentMoney);
			}

			StartCoroutine(moveBagForwarad(bag, new UnityEngine.Events.UnityAction(() => {
				updatePlayer();
			})));
			PokerInGameSound.PlaySound(audioSource, "all_in");
		}

		public void moveLargeBet(){
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int pIndex = table.playerChart[seatZone.seatId];
			PlayerInfo pInfo = table.playersInfo[pIndex];

			Transform bag = BagPool.Instance.popBag();
			bag.SetParentReset(seatZone.stackManager.stacks[0]);
			bag.SetParent(seatZone.stackZone, true);

			// Starts at slot 2, so slots 0 and 1 are left in place.
			for (int i = 2; i < seatZone.stackManager.stacks.Length; i++) {
				seatZone.stackManager.updateStackIntoChips(bag, i, pInfo.currentMoney);
			}

			StartCoroutine(moveBagForwarad(bag, new UnityEngine.Events.UnityAction(() => {
				updatePlayer();
			})));
			PokerInGameSound.PlaySound(audioSource, "all_in");
		}

		/// <summary>
		/// Gathers every slot's contents into a bag placed at slot 5, so the StackManager needs at
		/// least six slots.
		/// </summary>
		public void moveAllIn(){
			Transform bag = BagPool.Instance.popBag();
			bag.SetParentReset(seatZone.stackManager.stacks[5]);
			bag.SetParent(seatZone.stackZone, true);

			seatZone.stackManager.movePotInBag(bag);

			StartCoroutine(moveBagForwarad(bag, new UnityEngine.Events.UnityAction(() => {
				updatePlayer();
			})));
			PokerInGameSound.PlaySound(audioSource, "all_in");
		}

		public void foldCards(){
			// For the local user, the bent cards are hidden and the flat cards shown, so that the
			// fade below runs on visible cards.
			if(seatZone.seatId == UserInfo.Instance.playerInfo.seatIndex){
				foreach (Transform card in seatZone.bendCards) {
					card.gameObject.SetActive(false);
				}

				foreach (Transform card in seatZone.card) {
					card.gameObject.SetActive(true);
				}
			}

			// One coroutine runs per card, so updatePlayer runs once for each card that finishes.
			foreach (Transform card in seatZone.card) {
				StartCoroutine(moveCardsForward(card, new UnityEngine.Events.UnityAction(() => {
					updatePlayer();
				})));
			}
		}
		
		
		/// <summary>
		/// Moves one world unit per second. MoveTowards lands exactly on the target, so the
		/// equality test ends the loop.
		/// </summary>
		IEnumerator moveBagForwarad(Transform bag, UnityEngine.Events.UnityAction onCompleted){
			Vector3 target = seatZone.stackZone.position;
			
			while(bag.position != target){
				bag.position = Vector3.MoveTowards(bag.position, target,Time.deltaTime);	
				yield return null;
			}

			if (onCompleted != null)
				onCompleted();
		}

		IEnumerator moveCardsForward(Transform card, UnityEngine.Events.UnityAction onCompleted){
			Material cardMat = card.GetComponent<Renderer>().material;
			
			Color colorStart = cardMat.color;
			Color colorEnd = new Color (colorStart.r, colorStart.g, colorStart.b, 0);
			
			Vector3 target = card.localPosition + Vector3.back * 1f;
			
			// Stops at whichever comes first: the card has moved one unit back, or its alpha has
			// reached exactly 0.
			while (card.localPosition != target && cardMat.color.a != 0) {
				cardMat.color = Color.Lerp(cardMat.color, colorEnd, 5.0f * Time.deltaTime);
				card.localPosition = Vector3.MoveTowards(card.localPosition, target, Time.deltaTime);
				yield return null;	
			}
			
			card.gameObject.SetActive(false);
			// The colour is restored after the card is hidden, so the card shows fully opaque when
			// reactivated.
			cardMat.color = colorStart;
			
			if (onCompleted != null)
				onCompleted();
		}


		void Check(){
			
			updatePlayer();
		}

		void updatePlayer() {

			setUserAlpha(0);
			updatePotMoney();
		}

		/// <summary>
		/// Redraws this seat's table stacks from the playingMoney of the player mapped to the seat.
		/// </summary>
		void updatePotMoney() {
			RefreshTableInfo table = RefreshTableInfo.Instance;
			int playerIndex = table.playerChart[seatZone.seatId];
			PlayerInfo playerInfo = table.playersInfo[playerIndex];
			seatZone.stackManager.updatePot(playerInfo.playingMoney);
		}

		/// <summary>
		/// Setting Transform.parent keeps the world pose, so the chair follows the wrist without
		/// jumping. Values other than LEFT_HAND and RIGHT_HAND change nothing.
		/// </summary>
		public void pullChair(int hand){
			if(hand == LEFT_HAND)
				seatZone.chair.parent = bodyParts.leftWrist;
			if(hand == RIGHT_HAND)
				seatZone.chair.parent = bodyParts.rightWrist;
		}

		/// <summary>
		/// pushChair hands the chair to the avatar; leaveChair returns it to the seat.
		/// </summary>
		public void pushChair(){
			seatZone.chair.parent = transform;
		}

		public void leaveChair(){
			seatZone.chair.parent = seatZone.transform;
		}
	}
}
