/*
 * Holds the scene references for a poker table: the community card and blind button anchors, the
 * pot manager and the seat zones.
 */
using com.zalrenix.dalretro.data;
using UnityEngine;

namespace com.zalrenix.dalretro.poker
{
    public class TableZone : MonoBehaviour
    {
		public Transform communityCard;
        public Transform sbButton;
        public Transform bbButton;

        public TablePotManager tablePotManager;

        public SeatZone[] seatsZone;

        public int playerSeatsCount
        {
            // One less than the array length, so an empty array gives -1.
            get { return seatsZone.Length - 1; }
        }

        public SeatZone dealerSeatZone
        {
            // Throws if PokerData's dealerSeatIndex falls outside seatsZone.
            get { return seatsZone[PokerData.Instance.dealerSeatIndex]; }
        }
	}
}
