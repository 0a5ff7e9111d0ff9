/*
 * Keeps one connection to a game server as a hidden Unity component and turns what the channel
 * reports into callbacks run inside Update on Unity's main thread. Connect and message reports
 * from the channel only queue a delegate under a lock, and Update empties the queue each frame and
 * runs them. Messages then split: notifications go to onNotify, keep-alive replies are dropped, a
 * successful auth reply sets sessionId and starts keep-alives, and other replies go to onResponse.
 * Callers call initialize, set the callbacks and call Connect, then must wait for onConnect(true),
 * because requests made before that are not sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.zalrenix.server.message;
using com.zalrenix.server.simplejson;
using com.zalrenix.server.util;
using UnityEngine;

namespace com.zalrenix.server.client
{
    public class GameClient : MonoBehaviour, IClientChannelAdaptor
    {
        #region PUBLIC_VARS
        /// <summary>
        /// Null until initialize runs; later initialize calls keep this same instance.
        /// </summary>
        public static GameClient Instance { get; private set; }
        /// <summary>
        /// Filled from session_id in a successful auth reply and put into every request;
        /// closeChannel does not reset it.
        /// </summary>
        public int sessionId;
        /// <summary>
        /// Becomes true only after the queued connect report has run in Update, not at the moment
        /// the channel reports success.
        /// </summary>
        public bool isConnected { get { return connectionState == Constatns.CONNECTION_STATE_CONNECTED; } }
        public Action<bool> onConnect;
        public Action<byte, byte, string> onResponse;
        public Action<byte, string> onNotify;
        /// <summary>
        /// Raised only by Disconnect, not when the channel is closed by OnDestroy or by a failed
        /// connect.
        /// </summary>
        public Action onDisconnect;
        #endregion PUBLIC_VARS

        #region PRIVATE_VARS
        /// <summary>
        /// Goes from DISCONNECTED to CONNECTING in Connect, then to CONNECTED in the queued connect
        /// report; closeChannel returns it to DISCONNECTED.
        /// </summary>
        private byte connectionState = Constatns.CONNECTION_STATE_DISCONNECTED;
        private ClientChannel clientChannel = null;
        private Queue<Util.OnUnityUpdate> unityThreadQueue = new Queue<Util.OnUnityUpdate>();
        #endregion PRIVATE_VARS

        #region UNITY_FUNCTIONS
        public static void initialize()
        {
            if (Instance == null)
            {
                GameObject gameObject = new GameObject("GameClient");
                gameObject.hideFlags = HideFlags.HideAndDontSave;
                GameClient.Instance = gameObject.AddComponent<GameClient>();
            }
        }

        private void Update()
        {
            Util.OnUnityUpdate[] updates;
            // Copying and clearing under the lock keeps the lock short, and delegates queued while
            // these run wait for the next frame.
            lock (unityThreadQueue)
            {
                updates = unityThreadQueue.ToArray();
                unityThreadQueue.Clear();
            }
            foreach (Util.OnUnityUpdate update in updates) update();
        }

        private void OnDestroy()
        {
            closeChannel();
        }
        #endregion UNITY_FUNCTIONS

        #region PRIVATE_FUNCTIONS
        private void QueueOnUnityThread(Util.OnUnityUpdate unityDelegate)
        {
            lock (unityThreadQueue) unityThreadQueue.Enqueue(unityDelegate);
        }

        private void OnMessage(GameMessage msg)
        {
            string payLoad = Encoding.UTF8.GetString(msg.getPayLoad());
            if (msg.getType() == GameMessage.TYPE_NOTIFY_MESSAGE)
            {
                onNotify?.Invoke(((GameNotifyMessage)msg).getUpdateType(), payLoad);
                return;
            }
            GameResponseMessage response = (GameResponseMessage)msg;
            if (response.getRequestType() == Constatns.METHOD_TYPE_KEEP_ALIVE) return;
            // The null check skips session setup when the channel was closed before this queued
            // reply ran.
            if (response.getRequestType() == Constatns.METHOD_TYPE_AUTH && response.getResultCode() == Constatns.RESULT_SUCCESS && clientChannel != null)
            {
                sessionId = JSON.Parse(payLoad)["session_id"].AsInt;
                clientChannel.startTcpKeepAlives();
            }
            onResponse?.Invoke(response.getRequestType(), response.getResultCode(), payLoad);
        }

        private void closeChannel()
        {
            connectionState = Constatns.CONNECTION_STATE_DISCONNECTED;
            if (clientChannel != null)
            {
                clientChannel.disableKeepAlivesTimer();
                clientChannel.Close();
                clientChannel = null;
            }
        }

        private byte send(byte requestType, string json)
        {
            return send(requestType, Encoding.UTF8.GetBytes(json));
        }

        private byte send(byte requestType, byte[] payLoad)
        {
            if (!isConnected) return Constatns.RESULT_NOT_CONNECTED;
            // An empty payload, such as one from an empty JSON string, is sent as DATA_TYPE_NONE.
            byte dataType = payLoad.Length == 0 ? GameMessageTypesEnum.DATA_TYPE_NONE : GameMessageTypesEnum.DATA_TYPE_CUSTOM_MESSAGE;
            clientChannel.sendTcpRequest(new GameRequestMessage(requestType, sessionId, 3, dataType, payLoad));
            return Constatns.RESULT_SUCCESS;
        }
        #endregion PRIVATE_FUNCTIONS

        #region IClientChannelAdaptor
        void IClientChannelAdaptor.OnConnect(bool success)
        {
            // A failure report that arrives when the state is already DISCONNECTED is dropped
            // without an onConnect call; any other failure closes the channel and reports false.
            QueueOnUnityThread(delegate
            {
                if (success) connectionState = Constatns.CONNECTION_STATE_CONNECTED;
                else if (connectionState != Constatns.CONNECTION_STATE_DISCONNECTED) closeChannel();
                else return;
                onConnect?.Invoke(success);
            });
        }

        void IClientChannelAdaptor.onNewGameMessage(GameMessage msg)
        {
            QueueOnUnityThread(delegate { OnMessage(msg); });
        }

        void IClientChannelAdaptor.onSignOutSent()
        {
        }

        void IClientChannelAdaptor.DebugLog(string msg)
        {
            if (MasterClient.IsDebug) Debug.Log(msg);
        }
        #endregion IClientChannelAdaptor

        #region PUBLIC_FUNCTIONS
        public void Connect(string host, int port)
        {
            if (connectionState != Constatns.CONNECTION_STATE_DISCONNECTED) return;
            try
            {
                clientChannel = new ClientChannel(this, host, port);
                clientChannel.Connect();
                // Reached only if the channel was built and Connect did not throw; after an
                // exception, onConnect(false) runs at once on the caller's thread instead of being
                // queued for Update.
                connectionState = Constatns.CONNECTION_STATE_CONNECTING;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                clientChannel = null;
                onConnect?.Invoke(false);
            }
        }

        /// <summary>
        /// These wrappers drop send's result, so a request made while not connected is silently
        /// skipped; only SendUpdatePeers passes RESULT_NOT_CONNECTED back to the caller.
        /// </summary>
        public void Authenticate(string authJson) { send(Constatns.METHOD_TYPE_AUTH, authJson); }
        public void SendZoneRequest(string json) { send(Constatns.METHOD_TYPE_ZONE_REQUEST, json); }
        public void JoinRoom(string json) { send(Constatns.METHOD_TYPE_JOIN_ROOM, json); }
        public void LeaveRoom(string json) { send(Constatns.METHOD_TYPE_LEAVE_ROOM, json); }
        public byte SendUpdatePeers(byte[] data) { return send(Constatns.METHOD_TYPE_ROOM_UPDATE, data); }
        public void SendChat(string json) { send(Constatns.METHOD_TYPE_CHAT, json); }

        public void Disconnect()
        {
            closeChannel();
            onDisconnect?.Invoke();
        }
        #endregion PUBLIC_FUNCTIONS
    }
}
