/*
 * A UI component that is a dialog; UIManager reads IsVisible to decide whether the shared
 * background shows.
 */
namespace DalreTro.UI
{
    public interface DialogComponent : UIComponent
    {
        bool IsVisible { get; }
    }
}
