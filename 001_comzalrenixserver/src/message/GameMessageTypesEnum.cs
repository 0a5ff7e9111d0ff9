/*
 * Byte codes for request data types and request kinds, kept in two separate groups.
 */
namespace com.zalrenix.server.message
{
    public static class GameMessageTypesEnum
    {
        public const byte DATA_TYPE_NONE = 0, DATA_TYPE_CUSTOM_MESSAGE = 2;
        public const byte CLIENT_BROADCAST_TYPE = 1, ROOM_NOTIFY_TYPE = 2;
    }
}
