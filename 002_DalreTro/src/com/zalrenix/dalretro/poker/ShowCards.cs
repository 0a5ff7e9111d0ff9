/*
 * Moves every card out of bag into cardZone, keeping world poses. It takes child 0 each pass
 * because each move shrinks the bag.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.poker {
	public class ShowCards : MonoBehaviour {

		public Transform bag;
		public Transform cardZone;

		public void showCardComplete () {
			int cardsCount = bag.childCount;
			for (int i = 0; i < cardsCount; i++) {
				Transform card = bag.GetChild(0);
				card.SetParent(cardZone, true);
			}
		}
	}
}
