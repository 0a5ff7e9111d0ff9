/*
 * Event with no data whose Id equals FriendsProfileDialog.ID.
 */
namespace DalreTro.UI
{
	public struct FriendsProfileEvent : UIEvent
	{
		#region UIEvent implementation
		
		public string Id {
			
			get {
				
				return FriendsProfileDialog.ID;
			}
		}
		
		#endregion
	}
}
