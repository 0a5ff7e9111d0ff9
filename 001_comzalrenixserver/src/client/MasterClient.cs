/*
 * Runs as a Unity singleton that connects to a master server through a ClientChannel and passes
 * results to registered IMasterRequestListener objects. Socket threads call into it through the
 * IClientChannelAdaptor methods, which only queue work: decoded messages go to messageQueue and
 * state changes go to unityThreadQueue as delegates, each queue guarded by its own Monitor. Update
 * drains both queues on Unity's main thread, so listeners and connectionState are only touched
 * there. Requests are refused unless the state is connected. Sign-out and failure both close and
 * drop the channel.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using com.zalrenix.server.events;
using com.zalrenix.server.listener;
using com.zalrenix.server.message;
using UnityEngine;
using com.zalrenix.server.util;

namespace com.zalrenix.server.client
{
    public class MasterClient : MonoBehaviour, IClientChannelAdaptor
	{
	    public static bool IsDebug = false;

		#region PUBLIC_VARS
		/// <summary>
		/// Set only by initialize. Code that uses Instance must call initialize first.
		/// </summary>
		public static MasterClient Instance { get; private set; }
		public int port = -1;
		public string host = "";
		public byte connectionState
		{
			get
			{
				return _connectionState;
			}
			private set
			{
				_connectionState = value;
			}
		}

		private byte _connectionState = Constatns.CONNECTION_STATE_DISCONNECTED;

		public bool isConnected
		{
			get
			{
				return this.connectionState == Constatns.CONNECTION_STATE_CONNECTED;
			}
		}
		public bool IsNotConnected
		{
			get
			{
				return this.connectionState != Constatns.CONNECTION_STATE_CONNECTED;
			}
		}
		#endregion PUBLIC_VARS

		#region PRIVATE_VARS

		/// <summary>
		/// Upper limit in bytes for sendCustomMessage payloads. A 501-byte array is refused, while
		/// 500 bytes is accepted.
		/// </summary>
		private const int MAX_MESSAGE_SIZE = 500;
		private Queue<GameMessage> messageQueue = new Queue<GameMessage>();
        private Queue<Util.OnUnityUpdate> unityThreadQueue = new Queue<Util.OnUnityUpdate>();
		private IList<IMasterRequestListener> masterListeners = new List<IMasterRequestListener>();
		private ClientChannel clientChannel = null;

		#endregion PRIVATE_VARS

		#region UNITY_FUNCTIONS
		/// <summary>
		/// Creates a hidden GameObject and adds the component to it. HideAndDontSave keeps the
		/// object out of the hierarchy and out of saved scenes, and a second call does nothing.
		/// </summary>
		public static void initialize()
		{
			if (Instance == null)
			{
				GameObject gameObject = new GameObject("MasterClient");
				gameObject.hideFlags = HideFlags.HideAndDontSave;
				MasterClient.Instance = gameObject.AddComponent<MasterClient>();
			}
		}

        private void Update()
        {

            // TryEnter lets a frame skip draining instead of blocking while a socket thread is
            // enqueueing. The messages stay queued and are handled on a later frame.
            if (Monitor.TryEnter(messageQueue))
            {
                try
                {
                    if (clientChannel != null)
                    {
                        clientChannel.update();
                    }

                    while (messageQueue.Count > 0)
                    {
                        GameMessage msg = messageQueue.Dequeue();
                        // Types other than response and notify are dequeued and dropped.
                        if (msg.getType() == GameMessage.TYPE_RESPONSE_MESSAGE)
                        {
                            OnResponse((GameResponseMessage)msg);
                        }
                        else if (msg.getType() == GameMessage.TYPE_NOTIFY_MESSAGE)
                        {
                            OnNotify((GameNotifyMessage)msg);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(messageQueue);
                }
            }

            if (Monitor.TryEnter(unityThreadQueue))
            {
                try
                {
                    while (unityThreadQueue.Count > 0)
                    {
                        // Each queued delegate runs on the main thread while the queue lock is
                        // held.
                        unityThreadQueue.Dequeue()();
                    }
                }
                finally
                {
                    Monitor.Exit(unityThreadQueue);
                }
            }
        }

        #endregion UNITY_FUNCTIONS

        #region PRIVATE_FUNCTIONS
        private void OnResponse(GameResponseMessage msg)
        {


            // Only the fetch-all-servers reply is dispatched. Listeners can receive a null event,
            // because buildAllServerEvent returns null on a non-success result.
            switch (msg.getRequestType())
            {
                case Constatns.METHOD_ID_FETCH_ALLSERVERS:
                    var eventObj = AllServerEvent.buildAllServerEvent(msg);
                    for (int i = 0; i < masterListeners.Count; i++)
                    {
                        masterListeners[i].onGetAllServerDone(eventObj);
                    }
                    break;

            }
        }
        private void OnNotify(GameNotifyMessage msg)
        {
            switch (msg.getUpdateType())
            {
                case GameMessageTypesEnum.CLIENT_BROADCAST_TYPE:
                    for (int i = 0; i < masterListeners.Count; i++)
                    {
                        // A broadcast is reported to listeners as coming from PLAYER_ID_BROADCAST,
                        // with the raw payload.
                        masterListeners[i].onCustomMessageReceived(Constatns.PLAYER_ID_BROADCAST, msg.getPayLoad());
                    }
                    break;
            }
        }

        private void QueueOnUnityThread(Util.OnUnityUpdate unityDelegate)
        {
            Monitor.Enter(unityThreadQueue);
            try
            {
                unityThreadQueue.Enqueue(unityDelegate);
            }
            finally
            {
                Monitor.Exit(unityThreadQueue);
            }
        }
        #endregion PRIVATE_FUNCTIONS

        #region IClientChannelAdaptor
        /// <summary>
        /// Called from socket and timer threads; the state change is deferred to Update. A failure
        /// acts only when the state is not already disconnected, so several failure reports from
        /// one broken link produce one RESULT_CONNECT_FAIL event. That check relies on Connect
        /// having set CONNECTING before the queued delegate runs on the main thread.
        /// </summary>
        void IClientChannelAdaptor.OnConnect(bool success)
        {
            QueueOnUnityThread(delegate
            {
                if (success)
                {
                    connectionState = Constatns.CONNECTION_STATE_CONNECTED;
                    fireOnConnectEvent(Constatns.RESULT_SUCCESS);


                }
                else
                {
                    if (connectionState != Constatns.CONNECTION_STATE_DISCONNECTED)
                    {
                        if (clientChannel != null)
                        {
                            clientChannel.Close();
                            clientChannel = null;
                        }
                        connectionState = Constatns.CONNECTION_STATE_DISCONNECTED;
                        fireOnConnectEvent(Constatns.RESULT_CONNECT_FAIL);
                    }
                }
            });
        }

        void IClientChannelAdaptor.onNewGameMessage(GameMessage msg)
        {
            Monitor.Enter(messageQueue);
            try
            {
                messageQueue.Enqueue(msg);
            }
            finally
            {
                Monitor.Exit(messageQueue);
            }
        }

        void IClientChannelAdaptor.onSignOutSent()
        {
            // Blocks the socket completion thread that delivered the sign-out notice for one
            // second before queueing the disconnect.
            Thread.Sleep(1000);
            QueueOnUnityThread(delegate
            {
                connectionState = Constatns.CONNECTION_STATE_DISCONNECTED;
                if (clientChannel != null)
                {
                    clientChannel.Close();
                    clientChannel = null;
                }
                fireDisconnectEvent(Constatns.RESULT_SUCCESS);
            });
        }
        void IClientChannelAdaptor.DebugLog(string msg)
        {
            if (IsDebug) Debug.Log(msg);
        }

        #endregion IClientChannelAdaptor

        #region PUBLIC_FUNCTIONS
        /// <summary>
        /// Despite the region name, both fire methods are private and are only called on the thread
        /// that drives Update or Disconnect.
        /// </summary>
        private void fireOnConnectEvent(byte code)
		{
			for (int i = 0; i < this.masterListeners.Count; i++)
			{
				this.masterListeners[i].onConnectDone(code);
			}
		}

		private void fireDisconnectEvent(byte resultCode)
		{
			for (int i = 0; i < this.masterListeners.Count; i++)
			{
				this.masterListeners[i].onDisconnectDone(resultCode);
			}
		}
		/// <summary>
		/// A null or empty host, or a negative port, keeps the stored value. For example,
		/// Connect(null, 9000) reuses the stored host with port 9000. The call is refused unless
		/// fully disconnected and the address passes Util.isAddressValid.
		/// </summary>
		public byte Connect(string mHost = null, int mPort = -1)
		{
			this.host = string.IsNullOrEmpty (mHost) ? this.host : mHost;
			this.port = (mPort < 0) ? this.port : mPort;
			if (this.connectionState != Constatns.CONNECTION_STATE_DISCONNECTED
				|| !Util.isAddressValid(this.host, this.port))
			{
				return Constatns.RESULT_INVALID_ARGUMENT;
			}
			try
			{
                // The ClientChannel constructor resolves DNS synchronously, so a lookup failure
                // lands in the catch and returns RESULT_FAILURE.
                clientChannel = new ClientChannel(this, host, port);
                clientChannel.Connect();

				// Set after Connect returns, because the success or failure callback is only
				// applied later, in Update.
				this.connectionState = Constatns.CONNECTION_STATE_CONNECTING;
				return Constatns.RESULT_SUCCESS;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return Constatns.RESULT_FAILURE;
			}

		}

		public byte sendCustomMessage(byte[] msg)
		{

			if (this.IsNotConnected)
				return Constatns.RESULT_NOT_CONNECTED;

			// The size check comes after the connection check, so an oversized message sent while
			// disconnected returns RESULT_NOT_CONNECTED.
			if (msg.Length > MAX_MESSAGE_SIZE)
			{
				return Constatns.RESULT_INVALID_ARGUMENT;
			}
			byte resultType = 3;
			int playerId = Constatns.PLAYER_ID_SERVER;
			byte requestType = Constatns.METHOD_TYPE_CUSTOM_REQUEST;
			GameRequestMessage reqMsg = new GameRequestMessage(requestType, playerId, resultType, GameMessageTypesEnum.DATA_TYPE_CUSTOM_MESSAGE, msg);
			try
			{
                clientChannel.sendTcpRequest(reqMsg);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return Constatns.RESULT_FAILURE;
			}
			return Constatns.RESULT_SUCCESS;
		}

		public byte GetAllServers()
		{

			if (this.IsNotConnected)
				return Constatns.RESULT_NOT_CONNECTED;

			byte resultType = 3;
			int playerId = Constatns.PLAYER_ID_SERVER;
			byte requestType = Constatns.METHOD_ID_FETCH_ALLSERVERS;
			byte[] payData = System.Text.Encoding.UTF8.GetBytes("");
			GameRequestMessage reqMsg = new GameRequestMessage(requestType, playerId, resultType, GameMessageTypesEnum.DATA_TYPE_NONE, payData);
			try
			{
                clientChannel.sendTcpRequest(reqMsg);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return Constatns.RESULT_FAILURE;
			}
			return Constatns.RESULT_SUCCESS;

		}
		/// <summary>
		/// Refused unless fully connected, so it cannot cancel a connect still in progress. Unlike
		/// sign-out, it closes the channel at once and fires the disconnect event synchronously on
		/// the caller's thread.
		/// </summary>
		public byte Disconnect()
		{
			if (IsNotConnected)
				return Constatns.RESULT_INVALID_ARGUMENT;

			connectionState = Constatns.CONNECTION_STATE_DISCONNECTED;
			if (clientChannel != null)
			{
                clientChannel.Close();
                clientChannel = null;
			}
			fireDisconnectEvent(Constatns.RESULT_SUCCESS);
			return Constatns.RESULT_SUCCESS;

		}
		/// <summary>
		/// Null and duplicate listeners are ignored, so each listener is notified at most once per
		/// event.
		/// </summary>
		public void AddMasterRequestListener(IMasterRequestListener listener)
		{
			if (listener != null && !this.masterListeners.Contains(listener))
			{
				this.masterListeners.Add(listener);
			}
		}

		public void RemoveMasterRequestListener(IMasterRequestListener listener)
		{
			if (listener != null)
			{
				this.masterListeners.Remove(listener);
			}
		}
		#endregion PUBLIC_FUNCTIONS

	}
}
