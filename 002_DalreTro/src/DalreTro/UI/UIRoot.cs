/*
 * Central UI hub: components send events through invokeEventListener and receive UIInfo batches
 * through the params update, show and hide calls, and dialogs are registered by id.
 */
namespace DalreTro.UI
{
    public interface UIRoot
    {
        void invokeEventListener(UIEvent uiEvent);
        void updateUI(params UIInfo[] uiInfo);
        void showUI(params UIInfo[] uiInfo);
        void hideUI(params UIInfo[] uiInfo);
        void addDialog(string id, DialogComponent dialog);
        void removeDialog(string id);
        void toggleUI(UIInfo hideInfo, UIInfo showInfo);
    }
}
