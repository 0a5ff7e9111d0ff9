/*
 * Animates chips between the seats and the table pot. Collecting sends every bag under each seat's
 * stack zone to the pot. Paying out builds a new bag at the pot and moves it to one seat. When a
 * bag arrives, both coroutines return its stacks and the bag to their pools, and the pot and seat
 * totals are shown through StackManager.updatePot.
 */
using System.Collections;
using com.zalrenix.dalretro.casino;
using UnityEngine;

namespace com.zalrenix.dalretro.poker
{
    public class TablePotManager : MonoBehaviour
    {

        public StackManager stackManager;
        public TableZone tableZone;
        public Transform pot;

        //pool deal money on flow or refund money
        public void collectActionMoney(double potMoney)
        {
            // Each bag gets its own coroutine, and the pot total below is updated at once, while
            // the bags are still moving.
            for (var i = 0; i < tableZone.seatsZone.Length; i++)
            {
                Transform playerMoney = tableZone.seatsZone[i].stackZone;
                var childCount = playerMoney.childCount;
                for (var j = 0; j < childCount; j++)
                {
                    StartCoroutine(MoveBagTowardPot(playerMoney.GetChild(j)));
                }
            }
            stackManager.updatePot(potMoney);
        }

        IEnumerator MoveBagTowardPot(Transform bag)
        {
            // Waiting one frame before SetParent leaves the seat's children in place while the
            // caller's loop still reads them with GetChild(j).
            yield return null;
            bag.SetParent(transform);
            while (bag.position != pot.position)
            {
                // Each step moves at most 2 × deltaTime units. MoveTowards lands exactly on the
                // target once it is within that distance, which ends the loop.
                bag.position = Vector3.MoveTowards(bag.position, pot.position, Time.deltaTime * 2);
                yield return new WaitForFixedUpdate();
            }
            var childCount = bag.childCount;
            // Each pass reads child 0, so the bag empties only if pushStack moves that child out
            // of the bag.
            for(var i = 0; i < childCount; i++) {
                StackPool.Instance.pushStack(bag.GetChild(0));
            }
            BagPool.Instance.pushBag(bag);
        }

        //distribute player money in seat
        public void distributePlayerMoney(PlayerInfo pInfo, double potMoney)
        {
            distributePlayerMoney(pInfo.seatIndex, pInfo.gameResult.payOut, pInfo.playingMoney, potMoney);
        }

        public void distributePlayerMoney(int seatIndex, double winMoney, double playingMoney, double potMoney)
        {
            
            StartCoroutine(MoveMoneyTowardPlayer(seatIndex, winMoney, playingMoney, potMoney));
        }

        //distribute player money in seat
        IEnumerator MoveMoneyTowardPlayer(int seatIndex, double winMoney, double playingMoney, double potMoney)
        {
            Transform bag = BagPool.Instance.popBag();
            bag.SetParentReset(pot);

            // The chips for winMoney are built into the bag at the pot before it moves, and the
            // pot display changes to potMoney at the same moment.
            stackManager.GetStackOutOfClone(winMoney, RefreshTableInfo.Instance.tableStake, bag);
            stackManager.updatePot(potMoney);

            Transform player = tableZone.seatsZone[seatIndex].stackManager.stacks[5];

            while (bag.position != player.position)
            {
                // Half the step of the collecting move, so payouts travel more slowly.
                bag.position = Vector3.MoveTowards(bag.position, player.position, Time.deltaTime);
                yield return new WaitForFixedUpdate();
            }
            var childCount = bag.childCount;
            for (var i = 0; i < childCount; i++)
            {
                StackPool.Instance.pushStack(bag.GetChild(0));
            }
            BagPool.Instance.pushBag(bag);
            // The seat's own stack shows playingMoney only after the chips arrive.
            tableZone.seatsZone[seatIndex].stackManager.updatePot(playingMoney);
        }
    }
}
