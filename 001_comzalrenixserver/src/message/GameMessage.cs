/*
 * Base for the decoded and encoded message types, holding a type byte (1 response, 2 notify) and a
 * raw payload that subclasses set.
 */
namespace com.zalrenix.server.message
{
    public class GameMessage
    {
        public const byte TYPE_RESPONSE_MESSAGE = 1;
        public const byte TYPE_NOTIFY_MESSAGE = 2;

        protected byte type;
        protected byte[] payLoad;

        public byte getType() { return type; }
        /// <summary>
        /// The payload must be set before this is called, because the size is read straight from
        /// the array's Length.
        /// </summary>
        public int getPayLoadSize() { return payLoad.Length; }
        public byte[] getPayLoad() { return payLoad; }
    }
}
