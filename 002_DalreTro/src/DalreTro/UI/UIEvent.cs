/*
 * Event passed to UIRoot.invokeEventListener, identified by its string Id.
 */
namespace DalreTro.UI
{
    public interface UIEvent
    {
        string Id { get; }
    }
}
