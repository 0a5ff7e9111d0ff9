/*
 * An info with no data whose Id routes calls to SplashScreen.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct SplashScreenInfo : UIInfo
    {
        #region UIInfo Members

        public string Id
        {
            get { return SplashScreen.ID; }
        }

        #endregion
    }
}
