/*
 * Notification message built by GameMessageDecoder. The constructor fixes the type byte to
 * TYPE_NOTIFY_MESSAGE and keeps the frame's update-type byte beside the payload.
 */
namespace com.zalrenix.server.message
{
    public class GameNotifyMessage : GameMessage
    {
        private byte updateType;

        public GameNotifyMessage(byte updateType, byte[] payLoad)
        {
            this.type = TYPE_NOTIFY_MESSAGE;
            this.updateType = updateType;
            this.payLoad = payLoad;
        }

        public byte getUpdateType() { return updateType; }
    }
}
