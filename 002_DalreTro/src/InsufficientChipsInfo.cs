/*
 * Info with no data whose Id routes a request to InsufficientChipsDialog.
 */
using UnityEngine;
using DalreTro.UI;

public struct InsufficientChipsInfo: UIInfo
{
	#region UIInfo implementation

	public string Id {
		
		get {
			
			return InsufficientChipsDialog.ID;
		}
	}
	#endregion

}
