/*
 * Event from PurchaseSuccessfulDialog whose Id is the pressed button's name, CLOSE.
 */
using UnityEngine;
using DalreTro.UI;

public struct PurchaseSuccessfulEvent : UIEvent
{
	string whichBtn;
	
	public PurchaseSuccessfulEvent (string whichBtn)
	{
		this.whichBtn = whichBtn;
	}
	
	#region UIEvent implementation
	
	public string Id {
		get {
			return whichBtn;
		}
	}
	
	#endregion
}
