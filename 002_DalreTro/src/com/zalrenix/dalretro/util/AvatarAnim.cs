/*
 * Four avatar animation kinds, with ordinal values from IDLE at 0 to PLAYER at 3.
 */
namespace com.zalrenix.dalretro.util
{
    public enum AvatarAnim
    {
        IDLE,
        MANNEQUIN,
        DEALER,
        PLAYER
    }
}
