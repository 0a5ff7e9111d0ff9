/*
 * Carries the chips text to ChipsPurchaseDialog, and Id returns that dialog's ID so the request is
 * routed there.
 */
using UnityEngine;
using DalreTro.UI;

public struct ChipsPurchaseInfo: UIInfo
{
	public string chipsAmount;

	public ChipsPurchaseInfo (string chipsAmount)
	{
		this.chipsAmount = chipsAmount;

	}
	#region UIInfo implementation

	public string Id {
		
		get {
			
			return ChipsPurchaseDialog.ID;
		}
	}
	#endregion

}
