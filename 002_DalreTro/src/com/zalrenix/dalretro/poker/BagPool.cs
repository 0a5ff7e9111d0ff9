/*
 * Pool of empty bag GameObjects kept inactive under a holder object, which is parented to the
 * scene object tagged poker_game. Instance must be read first, because it creates the holder that
 * popBag and pushBag use.
 */
using com.zalrenix.dalretro.util;
using UnityEngine;

namespace com.zalrenix.dalretro.poker
{
    public class BagPool : ScriptableObject
    {
        private static BagPool _Instance;

        private static Transform bagPool;

        public const string NAME = "bag";

        public static BagPool Instance
        {
            get
            {
                if(_Instance == null)
                {
                    _Instance = ScriptableObject.CreateInstance<BagPool>();
                }
                // Recreated when the holder has been destroyed, such as after a scene change; the
                // tagged object must exist.
                if(bagPool == null)
                {
                    bagPool = new GameObject("bagPool").transform;
                    GameObject pokerGame = GameObject.FindGameObjectWithTag("poker_game");
                    bagPool.SetParent(pokerGame.transform);
                }   
                return _Instance;
            }
        }

        public Transform popBag()
        {
            // A reused bag stays under the holder, so the caller must reparent it or the next pop
            // returns the same bag.
            Transform bag = bagPool.childCount>0?bagPool.GetChild(0):new GameObject(NAME).transform;
            bag.gameObject.SetActive(true);
            return bag;
        }

        public void pushBag(Transform bag)
        {
            bag.SetParentReset(bagPool);
            bag.gameObject.SetActive(false);
        }
    }
}
