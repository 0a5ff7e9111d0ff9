/*
 * An event sent when the player taps install now; its Id is always INSTALL_NOW.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct UpgradeEvent : UIEvent
    {
        public const string INSTALL_NOW = "install now";
        public string Id
        {
            get { return INSTALL_NOW; }
        }
    }

}
