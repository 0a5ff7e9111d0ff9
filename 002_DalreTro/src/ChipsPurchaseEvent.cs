/*
 * Event raised by ChipsPurchaseDialog; its Id is the name of the button pressed, such as CLOSE.
 */
using UnityEngine;
using DalreTro.UI;

public struct ChipsPurchaseEvent : UIEvent
{
	string whichBtn;
	
	public ChipsPurchaseEvent (string whichBtn)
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
