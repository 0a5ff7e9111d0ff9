/*
 * Response message that GameMessageDecoder builds from bytes 1 and 2 of a frame. It holds the
 * request type being answered and a result code, where 0 means ResultCode.SUCCESS.
 */
namespace com.zalrenix.server.message
{
    public class GameResponseMessage : GameMessage
    {
        private byte requestType, resultCode;

        public GameResponseMessage(byte requestType, byte resultCode, byte[] payLoad)
        {
            this.type = TYPE_RESPONSE_MESSAGE;
            this.requestType = requestType;
            this.resultCode = resultCode;
            this.payLoad = payLoad;
        }

        public byte getRequestType() { return requestType; }
        public byte getResultCode() { return resultCode; }
    }
}
