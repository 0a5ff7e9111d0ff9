/*
 * An info with no data whose Id routes updateUI and showUI to GuestNameScreen.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct GuestNameInfo : UIInfo
    {
        public string Id
        {
            get { return GuestNameScreen.ID; }
        }
    }

}
