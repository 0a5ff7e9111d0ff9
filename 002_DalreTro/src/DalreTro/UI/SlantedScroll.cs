/*
 * Tilts this object by slant once at Awake and resets each existing content child to zero world
 * rotation, so the children stay upright.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
	public class SlantedScroll : MonoBehaviour
	{

		public Transform content;
		public Vector3 slant;

		void Awake ()
		{

			transform.Rotate (slant);
			for (int i = 0; i < content.childCount; i++) {
				content.GetChild (i).rotation = Quaternion.Euler (Vector3.zero);
			}
		}
	}
	
}
