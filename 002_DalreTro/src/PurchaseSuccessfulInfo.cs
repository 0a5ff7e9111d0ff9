/*
 * Info with no data whose Id routes a request to PurchaseSuccessfulDialog.
 */
using UnityEngine;
using DalreTro.UI;

public struct PurchaseSuccessfulInfo: UIInfo
{
	#region UIInfo implementation

	public string Id {
		
		get {
			
			return PurchaseSuccessfulDialog.ID;
		}
	}
	#endregion

}
