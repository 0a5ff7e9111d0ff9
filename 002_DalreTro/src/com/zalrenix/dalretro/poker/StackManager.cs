/*
 * Draws a seat's chips as pooled stack prefabs spread over fixed table slots. Prefab index i of
 * coin.stacks holds i+1 coins, and each slot holds at most coin.maxInStack coins. Money becomes
 * chips as ceil(money / small blind), capped at the capacity of all slots. Bet methods move chips
 * from slots into a bag that PokerPlayer then animates. pushStacks returns a slot's children to
 * StackPool before it is redrawn.
 */
using UnityEngine;
using System.Collections;
using System;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.poker {
	public class StackManager : MonoBehaviour {

		public Transform[] stacks;

		/// <summary>
		/// Total coin capacity of the table: for example, 6 slots with 10 coins each gives 60.
		/// </summary>
		private int maxChipsOnTable{ get { return stacks.Length * PokerData.Instance.coin.maxInStack; } }

		/// <summary>
		/// Takes child 0 repeatedly, because each reparent shrinks the slot; every slot ends empty.
		/// </summary>
		public void movePotInBag(Transform bag, bool worldPositionStays = true){

			for (int i = 0; i < stacks.Length; i++) {
				Transform table = stacks[i];
				int cardsCount = table.childCount;
				for(int j = 0; j < cardsCount; j++) {
					Transform card = table.GetChild(0);
					card.SetParent(bag, worldPositionStays);
				}
			}
		}

		/// <summary>
		/// Fills the slot with single coins, lets C.ArrangeChilds lay them out, then moves that
		/// many into the bag with world poses kept, so the bag starts with the arranged layout.
		/// </summary>
		public void updateStackIntoChips(Transform bag, int stackTableIndex, double playingMoney){

			int playingChips = getCoinsInStack(stackTableIndex, playingMoney);
			pushStacks(stackTableIndex);
			for (int i = 0; i < playingChips; i++) {
				Transform stack = StackPool.Instance.popStack(0);
				stack.SetParentReset(stacks[stackTableIndex]);
			}
			C.ArrangeChilds(stacks[stackTableIndex]);
			for (int i = 0; i < playingChips; i++) {
				Transform card = stacks[stackTableIndex].GetChild(0);
				card.SetParent(bag, true);
			}
		}

		/// <summary>
		/// Redraws the slot with the chips it would hold for currentMoney, minus the coins pulled
		/// into the hand.
		/// </summary>
		public void updateStack(int stackTableIndex, int pullCoins, PlayerInfo pInfo){
			int playingChips = getCoinsInStack(stackTableIndex, pInfo.currentMoney);
			updateStack(stackTableIndex, playingChips - pullCoins);
		}

		public void updateStack(int stackTableIndex, int coinInStack){
			CDebug.Poker.Log("Update Stack");
			PokerData data = PokerData.Instance;

			// The count is capped at maxInStack. A count of zero leaves the slot empty after the
			// clear.
			coinInStack = coinInStack > data.coin.maxInStack ? data.coin.maxInStack : coinInStack;
			pushStacks(stackTableIndex);
			int stackIndex = coinInStack - 1;
			if(stackIndex != -1 && stackIndex < data.coin.stacks.Length){
				Transform objToAdd = StackPool.Instance.popStack(stackIndex);
				objToAdd.SetParentReset(stacks[stackTableIndex]);
			}
		}

		public void updatePot(double playingMoney){
			RefreshTableInfo table = RefreshTableInfo.Instance;
			updatePot(playingMoney, table.tableStake);
		}

		public void updatePot(double playingMoney, Stake tableStake){
			int coinsBalance = getPlayingChipCount (playingMoney, tableStake);
			PokerData data = PokerData.Instance;
			int stackLength = data.coin.stacks.Length;
			int stackTableIndex = 0;
			// Splits the balance greedily, largest prefab first. With 10 prefabs and 23 chips,
			// slots 0 and 1 get the 10-coin prefab, slot 2 gets the 3-coin prefab, and the
			// remaining slots are cleared.
			for (int i = stackLength - 1 ; i >= 0; i--) {
				int stackIndex = i;
				stackIndex = stackIndex + 1;
				int coinsInStack = coinsBalance / stackIndex;
				coinsBalance -= coinsInStack * stackIndex;
				for (int j = 0; j < coinsInStack && stackTableIndex < stacks.Length; j++, stackTableIndex++) {
					// Leaves a slot untouched when it already holds a prefab with this name, so no
					// rebuild is needed.
					if(isStackOnTable(i,stackTableIndex))
						continue;
					pushStacks (stackTableIndex);
					StackPool.Instance.popStack(i).SetParentReset(stacks[stackTableIndex]);
				}
			}

			for (int k = stackTableIndex; k < stacks.Length; k++) {
				pushStacks(k);
			}
		}

		public int getPlayingChipCount(double money){
			return getPlayingChipCount(money, RefreshTableInfo.Instance.tableStake);
		}
		/// <summary>
		/// For example, 25 money with a small blind of 10 gives ceil(2.5) = 3 chips, capped at
		/// maxChipsOnTable.
		/// </summary>
		public int getPlayingChipCount(double money, Stake stake){
			double actionMoneyChipCount = Math.Ceiling(money / stake.sB);
			return actionMoneyChipCount > maxChipsOnTable ? maxChipsOnTable : (int)actionMoneyChipCount;
		}

		bool isStackOnTable(int stackIndex, int stackTableIndex){
			PokerData data = PokerData.Instance;
			string stackName = data.coin.stacks[stackIndex].name;
			foreach (Transform child in stacks[stackTableIndex]) {
				if(child.name.Contains(stackName))
					return true;
			}
			return false;
		}

		void pushStacks(int stackTableIndex){
			for (int i = stacks[stackTableIndex].childCount - 1; i >= 0; i--) {
				StackPool.Instance.pushStack(stacks[stackTableIndex].GetChild(i));
			}
		}

		int getCoinsInStack(int stackTableIndex, double playingMoney){
			return getCoinsInStack(stackTableIndex, playingMoney, RefreshTableInfo.Instance.tableStake);
		}
		/// <summary>
		/// Returns this slot's share when chips fill the slots in order. With maxInStack 10 and 15
		/// chips, slot 0 holds 10, slot 1 holds 5 and slot 2 holds 0.
		/// </summary>
		int getCoinsInStack(int stackTableIndex, double playingMoney, Stake stake){
			if(stackTableIndex >= stacks.Length)
				return 0;

			PokerData data = PokerData.Instance;

			int maxChipsInOneTableStack = data.coin.maxInStack;
			int actionMoneyChipCount = (int)Math.Ceiling(playingMoney / stake.sB);

			int playingChips = actionMoneyChipCount > maxChipsOnTable ? maxChipsOnTable : actionMoneyChipCount;
			
			int spareChips = playingChips - stackTableIndex * maxChipsInOneTableStack;
			
			if(spareChips < 0)
				return 0;
			else if(spareChips / maxChipsInOneTableStack > 0)
				return maxChipsInOneTableStack;
			else
				return spareChips % maxChipsInOneTableStack;
			
		}

		/// <summary>
		/// Uses the same greedy split as updatePot, but each prefab is posed at its slot and then
		/// moved into the bag. The slots are not cleared first.
		/// </summary>
		public void GetStackOutOfClone(double winMoney, Stake tableStake, Transform bag){
			int coinsBalance = getPlayingChipCount (winMoney, tableStake);
			PokerData data = PokerData.Instance;
			int coinStackLength = data.coin.stacks.Length;
			int stackTableIndex = 0;
			Transform tempStack = null;
		
			int coinStackIndex = coinStackLength - 1;
			for (int stackIndex = coinStackIndex; stackIndex >= 0; stackIndex--) {
				int stackIndexTemp = stackIndex + 1;
				int coinsInStack = coinsBalance / stackIndexTemp;
				coinsBalance -= coinsInStack * stackIndexTemp;
				for (int j = 0; j < coinsInStack && stackTableIndex < stacks.Length; j++, stackTableIndex++) {
					tempStack = StackPool.Instance.popStack(stackIndex);
					tempStack.SetParentReset(stacks[stackTableIndex]);
					tempStack.SetParent(bag, true);
				}
			}
		

		}
	}
}
