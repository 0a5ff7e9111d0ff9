/*
 * Event from InsufficientChipsDialog; Id is CLOSE, GET_FREE or BUY, as passed by its button.
 */
using UnityEngine;
using DalreTro.UI;

public struct InsufficientChipsEvent : UIEvent
{
	string whichBtn;
	
	public InsufficientChipsEvent (string whichBtn)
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
