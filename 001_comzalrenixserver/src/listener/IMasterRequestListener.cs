/*
 * Listener contract for master-server requests: connect and disconnect result bytes, the
 * all-servers listing, and custom messages with their sender and raw payload.
 */
using com.zalrenix.server.events;

namespace com.zalrenix.server.listener
{
    public interface IMasterRequestListener
    {
        void onConnectDone(byte result);
        void onDisconnectDone(byte result);
        void onGetAllServerDone(AllServerEvent eventObj);
        void onCustomMessageReceived(int sender, byte[] payload);
    }
}
