/*
 * An event carrying the Id of a dialog that has closed, as sent by AchievementDialog.close.
 */
namespace DalreTro.UI
{
    public struct DialogCloseEvent : UIEvent
    {
        private string mId;

        public DialogCloseEvent(string id)
        {
            mId = id;
        }

        public string Id
        {
            get { return mId; }
        }
        
    }
}
