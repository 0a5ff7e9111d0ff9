/*
 * Info with no data whose Id routes a show or hide request to ServerMaintenece.
 */
using UnityEngine;

namespace DalreTro.UI
{
	public struct ServerInfo : UIInfo
	{
	
	
		#region UIInfo implementation

		public string Id {
			
			get {
				
				return ServerMaintenece.ID;
			}
		}

		#endregion
	}
}
