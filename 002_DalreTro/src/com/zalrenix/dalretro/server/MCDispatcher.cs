/*
 * Sends master-server requests one at a time, connecting MasterClient first when it is not
 * connected. The pending request and its callback live in two fields. OnConnectDone sends the
 * request after a successful connect, and OnResponse completes it when a reply's response_type
 * equals the request name. A new SendRequest overwrites a waiting one, whose callback then never
 * runs.
 */
using UnityEngine.Events;
using com.zalrenix.dalretro.network;
using com.zalrenix.dalretro.util;
using com.zalrenix.server.client;
using com.zalrenix.server.simplejson;

namespace com.zalrenix.dalretro.server
{
    public class MCDispatcher
    {
        public static readonly MCDispatcher Instance = new MCDispatcher();

        private DispatcherRequest request;
        private UnityAction onCompleted;

        private MCDispatcher() {}

        public void SendRequest(DispatcherRequest request, UnityAction onCompleted = null)
        {
            this.request = request;
            this.onCompleted = onCompleted;
            if (MasterClient.Instance.isConnected)
                Send();
            else
                Connect();
        }

        private void Connect()
        {
            ServerAddress address = NetworkInfo.Instance.newMCAddress;
            CDebug.MServer.Log(" Connect ", address.ToString());
            MasterClient.Instance.Connect(address.host, address.port);
        }

        private void Send()
        {
            CDebug.Error(" Master Request Failed ", MasterClient.Instance.sendCustomMessage(C.GetUtf8Bytes(request.data)));
        }

        public void OnConnectDone(byte result)
        {
            // No request is waiting before the first send or after a response completes one, so
            // connect results at those times are ignored.
            if (request == null)
                return;
            if (result == Constatns.RESULT_SUCCESS)
                Send();
            else
                Connect();
        }

        public void OnResponse(string respMsg)
        {
            JSONNode jRoot;
            if (request == null || !ResponseHandler.TryParse(respMsg, out jRoot) || (string)jRoot["response_type"] != request.name)
                return;
            // State is cleared before the callback runs, so the callback can start a new
            // SendRequest without it being wiped.
            UnityAction onDone = onCompleted;
            request = null;
            onCompleted = null;
            if (onDone != null)
                onDone();
        }
    }
}
