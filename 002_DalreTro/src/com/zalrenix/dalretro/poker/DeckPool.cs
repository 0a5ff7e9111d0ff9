/*
 * Creates deck objects from PokerData's prefabs and pools card objects. Each pool is simply the
 * children of a given parent transform: popCard reuses or instantiates a card, pushCard parks one
 * inactive, and shuffleDeck hides them all.
 */
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.util;
using UnityEngine;

namespace com.zalrenix.dalretro.poker
{
    public class DeckPool : ScriptableObject
    {
        private static DeckPool _Instance;

        /// <summary>
        /// Copies the deck prefab, places it under parent and applies wInfo through the
        /// SetParentReset and SetWorldInfo extensions.
        /// </summary>
        public static Transform NewDeck(Transform parent,WorldInfo wInfo)
        {
            PokerData pData = PokerData.Instance;
            Transform deck = Instantiate(pData.card.deck);
            deck.SetParentReset(parent);
            deck.SetWorldInfo(wInfo);

            return deck;
        }
        
        public static DeckPool Instance
        {
            get
            {
                if(_Instance == null)
                {
                    _Instance = ScriptableObject.CreateInstance<DeckPool>();
                }   
                return _Instance;
            }
        }

        /// <summary>
        /// Reuses the parent's first child or instantiates the flat card prefab. It then activates
        /// the card and lifts it by half the height of the parent's Renderer, so parent needs a
        /// Renderer. A reused card stays a child, so the next call returns the same card unless it
        /// was moved elsewhere.
        /// </summary>
        public Transform popCard(Transform parent)
        {
            Transform card;
            
            if(parent.childCount>0)
            {
                card = parent.GetChild(0);
            }
            else
            {
                PokerData pData = PokerData.Instance;
                card = Instantiate(pData.card.planeCard);
            }
            
            card.gameObject.SetActive(true);
            
            card.SetParentReset(parent);
            Vector3 size = parent.GetComponent<Renderer>().bounds.size;
            //To Avoid conflict set position incrementally
            card.position+=Vector3.up * (size.y/2);
            
            return card;
        }

        public void pushCard(Transform parent,Transform card)
        {
            card.SetParentReset(parent);
            card.gameObject.SetActive(false);
        }

        /// <summary>
        /// Calls Reset on each child and deactivates it; the order of the children is not changed.
        /// </summary>
        public void shuffleDeck(Transform parent)
        {
            foreach(Transform card in parent)
            {
                card.Reset();
                card.gameObject.SetActive(false);
            }
        }
    }
}
