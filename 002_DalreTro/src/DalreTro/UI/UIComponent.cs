/*
 * Contract for screens identified by a string Id that can be updated, shown and hidden with a
 * UIInfo.
 */
namespace DalreTro.UI
{
    public interface UIComponent
    {
        string Id { get; }
        void updateUI(UIInfo uiInfo);
        void showUI(UIInfo uiInfo);
        void hideUI(UIInfo uiInfo);
    }
}
