/*
 * Lets other threads hand UnityEvents to Unity's main thread. QueueOnMainThread enqueues under a
 * lock on the shared static queue, and each Update drains and invokes every queued event, skipping
 * that frame if the lock is busy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Events;

namespace com.zalrenix.dalretro.util
{
	public class Loom : MonoBehaviour
	{
		static Queue<UnityEvent> mainThreadQueue = new Queue<UnityEvent>();

		void Update()
		{
			if(Monitor.TryEnter(mainThreadQueue))
			{
				try
				{
					while(mainThreadQueue.Count > 0)
					{
						mainThreadQueue.Dequeue().Invoke();
					}
				}
				finally
				{
					Monitor.Exit(mainThreadQueue);
				}
			}
		}

		public static void QueueOnMainThread(UnityEvent mainThreadDelegate)
		{
			Monitor.Enter(mainThreadQueue);
			try
			{
				mainThreadQueue.Enqueue(mainThreadDelegate);
			}
			finally
			{
				Monitor.Exit(mainThreadQueue);
			}
		}	
	}
}
