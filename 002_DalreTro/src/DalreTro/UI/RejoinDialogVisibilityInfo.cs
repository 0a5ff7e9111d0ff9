/*
 * Routed to RejoinDialog by sharing its Id. isVisible false makes updateUI hide the dialog; true
 * changes nothing.
 */
namespace DalreTro.UI
{
	public struct RejoinDialogVisibilityInfo : UIInfo
	{
		public bool isVisible;

		public RejoinDialogVisibilityInfo (bool isVisible)
		{
			this.isVisible = isVisible;
		}
		#region UIInfo implementation

		public string Id {
			get {
				return RejoinDialog.ID;
			}
		}
		#endregion

	}
}
