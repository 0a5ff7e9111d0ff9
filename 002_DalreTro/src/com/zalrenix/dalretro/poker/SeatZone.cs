/*
 * Scene references for one table seat, read by PokerPlayer and StackManager. seatId identifies the
 * seat. avatarTargets must hold at least two entries for onChair and backChair.
 */
using UnityEngine;
using com.zalrenix.dalretro.casino;
using DalreTro.UI;

namespace com.zalrenix.dalretro.poker {
	public class SeatZone : MonoBehaviour {

		public int seatId;
		public Transform chair;
		public Transform card;
		public Transform showCardBag;
		public Transform buttonZone;
		public Transform tablePot;
		public PopupManager popupManager;


		public Transform stackZone;
		public StackManager stackManager;
		
		public Transform [] bendCards;
		public Transform[] avatarTargets;


		/// <summary>
		/// Deactivates every bent card of this seat.
		/// </summary>
		public void hideBendCards() {
			foreach (Transform card in bendCards) {
				card.gameObject.SetActive(false);
			}
		}

		public Transform onChair{ get { return avatarTargets[0]; }}
		public Vector3 backChair { get { return avatarTargets[1].position; }}
	}
}
