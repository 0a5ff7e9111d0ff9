/*
 * An info with no data whose Id routes updateUI and showUI to SignupScreen.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct SignUpInfo : UIInfo
    {
        public string Id
        {
            get { return SignupScreen.ID; }
        }
    }
}
