/*
 * Poker table configuration asset and the serializable groups it holds: coin prefabs and stacking
 * patterns, card prefabs and animation speeds, sounds, seat counts and stake pairs. DeckPool reads
 * the card prefabs from the shared instance, which is loaded from Resources or created on first
 * access like the other data assets.
 */
using UnityEngine;
using System;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.data
{
    public class PokerData : ScriptableObject,ICasino,IData
    {
        //Helper
        public Coin coin;

        public Card card;

        [Header("Player Data")]
        public Shader playerShader;
        public PokerSounds pokerSounds;

        public string pokerResourcePath = "poker_game";

        [Range(2,5),Header("Poker Table Data")]
        public int maxPlayerOnTable = 5;

        [Range(0,5)]
        public int dealerSeatIndex = 3;

        [Range(1,100)]
        public float tableButtonSpeed = 4;


        private static PokerData _Instance;

        public static PokerData Instance
        {
            get 
            {
                if(_Instance == null)
                {
                    string name = typeof(PokerData).Name;
                    _Instance = Resources.Load(name) as PokerData;
                    if(_Instance == null)
                    {
                        _Instance = CreateInstance<PokerData>();
                        C.CreateAsset(_Instance,name);
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// One more than maxPlayerOnTable: the default 5 gives 6 seats, indices 0 to 5, the same
        /// span dealerSeatIndex is limited to.
        /// </summary>
        public int maxSeat
        {
            get{ return maxPlayerOnTable+1;}
        }

        public void reset()
        {
            CDebug.Warn(" Reset in not implemented in "+typeof(PokerData).Name);
        }

    }

    /// <summary>
    /// Card prefabs (deck, flat card and bent card), an offset for the deck, and separate motion
    /// settings for hole and community cards.
    /// </summary>
    [System.Serializable]
    public class Card
    {
        public Transform deck;

        public Transform planeCard;

        public Transform bendCard;

        public WorldInfo smithDeckOffset;

        public CardAction holeAction;

        public CardAction communityAction;
    }

    /// <summary>
    /// Motion settings for one kind of card move; each speed is held to its range only in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class CardAction
    {
        public Vector3 gap = Vector3.zero;

        [Range(1,100)]
        public float Speed = 12;

        [Range(1,360)]
        public float rotationSpeed = 360;

        [Range(1,100)]
        public float scalingSpeed = 12;
    }

    [System.Serializable]
    public class Coin
    {
        /// <summary>
        /// Equals the number of stack prefabs, so it follows the length of the stacks array.
        /// </summary>
        public int maxInStack
        {
            get{ return stacks.Length;}
        }

        public Transform[] stacks;
        public Material[] materials;

        public StackPatterns[] stackPatterns;

        public int maxPullCoins = 5;

        public int mediumBetCoins = 12;

        public int largeBetCoins = 50;

        public Vector3 throwForce = new Vector3(0,50,50);

        /// <summary>
        /// Measured from the world-space bounds of the first stack prefab's MeshRenderer, so stacks
        /// must hold at least one entry that has a MeshRenderer.
        /// </summary>
        public Vector3 size
        {
            get{ return stacks[0].GetComponent<MeshRenderer>().bounds.size;}
        }
    }

    [System.Serializable]
    public class StackPatterns
    {
        public CoinsStack[] coinsStack;
    }

    /// <summary>
    /// Picks one stack prefab and one material by index; the AssetNames attributes carry the folder
    /// and type names a drawer can use for each index.
    /// </summary>
    [System.Serializable]
    public class CoinsStack
    {
        [AssetNames("models/game_play/common","stack")]
        public int index;

        [AssetNames("models/game_play/common/materials","chip_stack")]
        public int materialIndex;
    }

    /// <summary>
    /// A pair of doubles named sB and bB; ServerData keeps a list of them.
    /// </summary>
    [System.Serializable]
    public struct Stake
    {
        public Stake(double sB,double bB)
        {
            this.sB = sB;
            this.bB = bB;
        }
        public double sB;
        public double bB;
    }

    [System.Serializable]
    public class PokerSounds
    {
        public string[] sounds;
    }
}
