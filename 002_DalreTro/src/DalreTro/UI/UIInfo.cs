/*
 * Data passed to a screen, with Id naming the screen it targets.
 */
namespace DalreTro.UI
{
    public interface UIInfo
    {
        string Id { get; }
    }
}
