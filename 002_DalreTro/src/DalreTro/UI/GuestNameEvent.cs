/*
 * An event raised with the name a guest entered; its Id is always GUEST_NAME.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct GuestNameEvent : UIEvent
    {
        public const string GUEST_NAME = "GUEST_NAME";
        public string name;

        public GuestNameEvent(string name)
        {
            this.name = name;
        }


        public string Id
        {
            get { return GUEST_NAME; }
        }
    }

}
