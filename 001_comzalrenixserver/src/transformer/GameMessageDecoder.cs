/*
 * Converts one received byte frame into a GameResponseMessage or GameNotifyMessage. It returns
 * null when the frame is empty, shorter than its header, or shorter than the payload length that
 * the header's last four big-endian bytes declare.
 */
using System;
using System.Buffers.Binary;
using com.zalrenix.server.client;
using com.zalrenix.server.message;

namespace com.zalrenix.server.transformer
{
    public static class GameMessageDecoder
    {
        public static GameMessage decode(byte[] data)
        {
            if (data.Length == 0) return null;
            // Any first byte other than TYPE_RESPONSE_MESSAGE is read as a notify frame.
            bool response = data[0] == GameMessage.TYPE_RESPONSE_MESSAGE;
            int header = response ? Constatns.RESPONSE_MSG_OVERHEAD : Constatns.NOTIFY_MSG_OVERHEAD;
            if (data.Length < header) return null;
            int size = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(header - 4));
            // Comparing against the remaining length avoids adding header and size together. Bytes
            // beyond the declared payload are ignored.
            if (data.Length - header < size) return null;
            byte[] payLoad = data.AsSpan(header, size).ToArray();
            return response ? new GameResponseMessage(data[1], data[2], payLoad) : new GameNotifyMessage(data[1], payLoad);
        }
    }
}
