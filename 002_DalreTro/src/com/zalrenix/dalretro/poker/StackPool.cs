/*
 * Reuses stack prefabs through a lazily created ScriptableObject singleton. Inactive copies are
 * parked under a "stackPool" object, itself placed under the object tagged poker_game. pushStack
 * parks a copy; popStack revives a parked copy or instantiates a new one.
 */
using UnityEngine;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.poker {
	public class StackPool : ScriptableObject {	
		static StackPool _Instance;
		static Transform stackPool;
		
		public static StackPool Instance { 
			get {
				if( _Instance == null ) {										
					_Instance = ScriptableObject.CreateInstance<StackPool>();
				}

				if(stackPool == null){
					stackPool = new GameObject("stackPool").transform;
					GameObject tableObj = GameObject.FindGameObjectWithTag("poker_game");
					stackPool.SetParent(tableObj.transform);
				}
				
				return _Instance;
			}
		}

		public Transform popStack(int stackIndex){

			Coin coin = PokerData.Instance.coin;
			// Instantiated copies get Unity's "(Clone)" suffix, so this finds a parked copy of the
			// same prefab. Callers reparent the popped stack at once; a stack left under the pool
			// would be found again by the next pop.
			Transform stack = stackPool.Find(coin.stacks[stackIndex].name + "(Clone)");
			if (stack == null) {
				stack = GameObject.Instantiate(coin.stacks[stackIndex]);
				stack.GetComponent<Renderer>().material = PokerData.Instance.coin.materials[0];
			}

			stack.gameObject.SetActive(true);
			return stack;
		}

		/// <summary>
		/// Strips the collider and Rigidbody that pullCoins adds, then parks the stack inactive
		/// under the pool.
		/// </summary>
		public void pushStack(Transform stack){
			if (stack.GetComponent<Rigidbody>() != null) {
				Destroy(stack.GetComponent<Rigidbody>());
			}
			if (stack.GetComponent<BoxCollider>() != null) {
				Destroy(stack.GetComponent<BoxCollider>());
			}
			stack.SetParentReset(stackPool);
			stack.gameObject.SetActive(false);
		}
	}
}
