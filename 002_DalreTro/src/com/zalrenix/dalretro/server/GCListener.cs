/*
 * Names the kinds of game-server responses; JOIN_ROOM goes to GCHandler.HandleResponse.
 */
namespace com.zalrenix.dalretro.server
{
    public enum GCListener
    {
        CONNECTION,
        ZONE,
        JOIN_ROOM,
        NOTIFY
    }
}
