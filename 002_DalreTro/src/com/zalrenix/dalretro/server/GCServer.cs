/*
 * Connects the game to its game server through the shared GameClient and runs the login step.
 * connect shows a connection alert, wires this component's handlers into GameClient and starts
 * connecting; the coroutine ends at once, and everything after that happens in callbacks. A
 * successful connect sends the auth request, and a successful auth reply hides the alert and calls
 * the stored onConnected. A failed connect or a failed auth starts the reboot-server coroutine
 * instead. Zone replies and all notifications go to GCHandler, and join-room and leave-room
 * replies go to GCDispatcher.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using com.zalrenix.dalretro.network;
using com.zalrenix.dalretro.util;
using com.zalrenix.server.client;
using DalreTro.UI;

namespace com.zalrenix.dalretro.server
{
    public class GCServer : MonoBehaviour
    {
        private const string CONNECTION_ID = "Game_Server_Connection";

        private UnityAction onConnected;

        public IEnumerator connect(UnityAction onConnected)
        {
            this.onConnected = onConnected;
            UIManager.Instance.showUI(ScreenInfo.AlertServerConnection(CONNECTION_ID));

            GameClient.initialize();
            GameClient client = GameClient.Instance;
            // These handlers are assigned rather than added, so any handlers set earlier are
            // replaced.
            client.onConnect = OnConnect;
            client.onResponse = OnResponse;
            client.onNotify = OnNotify;

            ServerAddress address = NetworkInfo.Instance.gCAddress;
            CDebug.GServer.Log(" Connect ", address.ToString());
            client.Connect(address.host, address.port);
            yield break;
        }

        private void OnConnect(bool success)
        {
            // The failure branch needs a RebootServerScript on this same GameObject.
            if (success)
                GameClient.Instance.Authenticate(JsonTags.GetAuthRequest().ToString());
            else
                GetComponent<RebootServerScript>().StartCoroutine("SendRebootServerRequest");
        }

        private void OnResponse(byte requestType, byte result, string respMsg)
        {
            CDebug.Error(" Game Server Request " + requestType, result);
            switch (requestType)
            {
                case Constatns.METHOD_TYPE_AUTH:
                    if (result != Constatns.RESULT_SUCCESS)
                    {
                        // A failed auth takes the same path as a failed connect, so the connection
                        // alert stays shown.
                        OnConnect(false);
                        break;
                    }
                    GCHandler.HandleResponse(GCListener.CONNECTION, respMsg);
                    UIManager.Instance.hideUI(ScreenInfo.AlertServerConnection(CONNECTION_ID));
                    onConnected();
                    break;
                case Constatns.METHOD_TYPE_ZONE_REQUEST:
                    GCHandler.HandleResponse(GCListener.ZONE, respMsg);
                    break;
                case Constatns.METHOD_TYPE_JOIN_ROOM:
                    GCDispatcher.Instance.OnJoinRoom(result == Constatns.RESULT_SUCCESS, respMsg);
                    break;
                case Constatns.METHOD_TYPE_LEAVE_ROOM:
                    GCDispatcher.Instance.OnLeaveRoom();
                    break;
            }
        }

        private void OnNotify(byte updateType, string respMsg)
        {
            GCHandler.HandleResponse(GCListener.NOTIFY, respMsg);
        }
    }
}
