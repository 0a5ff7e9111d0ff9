/*
 * An event reporting a sign-up choice. Its Id is whatever string was passed in, normally one of
 * the three selection constants; a default instance has a null Id.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public struct SignUpEvent : UIEvent
    {
        public const string MALE_SELECTION_EVENT = "MALE_SELECTION_EVENT";
        public const string FEMALE_SELECTION_EVENT = "FEMALE_SELECTION_EVENT";
        public const string FB_SELECTION_EVENT = "FB_SELECTION_EVENT";

        string id;
        

        public SignUpEvent(string id)
        {
            this.id = id;
        }
        

        public string Id
        {
            get { return this.id; }
        }
    }

    
        
}
