/*
 * Unity component that initializes MasterClient on Awake and registers itself as its listener,
 * passing connect results to MCDispatcher. Each custom message is decoded as UTF-8 and handed
 * first to MCHandler, so NetworkInfo is updated before MCDispatcher runs the waiting request's
 * callback. Disconnect and server-list callbacks are ignored.
 */
using System.Text;
using UnityEngine;
using com.zalrenix.server.client;
using com.zalrenix.server.events;
using com.zalrenix.server.listener;

namespace com.zalrenix.dalretro.server
{
    public class MasterServer : MonoBehaviour, IMasterRequestListener
    {
        private void Awake()
        {
            MasterClient.initialize();
            MasterClient.Instance.AddMasterRequestListener(this);
        }

        public void onConnectDone(byte result)
        {
            MCDispatcher.Instance.OnConnectDone(result);
        }

        public void onDisconnectDone(byte result)
        {
        }

        public void onGetAllServerDone(AllServerEvent eventObj)
        {
        }

        public void onCustomMessageReceived(int sender, byte[] payload)
        {
            string respMsg = Encoding.UTF8.GetString(payload);
            MCHandler.HandleResponse(respMsg);
            MCDispatcher.Instance.OnResponse(respMsg);
        }
    }
}
