/*
 * Outgoing request carrying the fields that GameRequestEncoder writes into its 12-byte header.
 */
namespace com.zalrenix.server.message
{
    public class GameRequestMessage : GameMessage
    {
        private byte requestType;
        internal readonly int sessionId;
        internal readonly byte resultType, dataType;

        /// <summary>
        /// The inherited type byte is never set here, so it stays at its default of 0, and the
        /// encoder likewise leaves header byte 0 as zero.
        /// </summary>
        public GameRequestMessage(byte requestType, int sessionId, byte resultType, byte dataType, byte[] payLoad)
        {
            this.requestType = requestType;
            this.sessionId = sessionId;
            this.resultType = resultType;
            this.dataType = dataType;
            this.payLoad = payLoad;
        }

        public byte getRequestType() { return requestType; }
    }
}
