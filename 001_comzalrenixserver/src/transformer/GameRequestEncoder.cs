/*
 * Serializes a request as a 12-byte big-endian header followed by the payload. Byte 0 stays zero,
 * byte 1 holds the request type, bytes 2 to 5 the session id, bytes 6 and 7 the result and data
 * types, and bytes 8 to 11 the payload length.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using com.zalrenix.server.message;

namespace com.zalrenix.server.transformer
{
    public static class GameRequestEncoder
    {
        public static MemoryStream encode(GameRequestMessage msg)
        {
            byte[] header = new byte[12];
            header[1] = msg.getRequestType();
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(2), msg.sessionId);
            header[6] = msg.resultType;
            header[7] = msg.dataType;
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(8), msg.getPayLoadSize());
            MemoryStream strm = new MemoryStream();
            strm.Write(header, 0, header.Length);
            strm.Write(msg.getPayLoad(), 0, msg.getPayLoadSize());
            // The stream is returned positioned at its end, so a caller must rewind it or use
            // ToArray before reading.
            return strm;
        }
    }
}
