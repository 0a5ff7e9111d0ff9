/*
 * Keeps one client connection to a server over TCP, with an optional UDP side channel, and turns
 * the incoming byte streams into GameMessage objects. Connect opens the TCP socket asynchronously;
 * on success it starts the Receive loop, which keeps re-arming itself. Each chunk received over
 * TCP or UDP goes through handleReceivedBuffer, which joins it to any leftover bytes and passes
 * each decoded message to the adaptor. Connection outcomes, send failures and sign-out completion
 * are also reported through the adaptor. Timer-driven keep-alives are sent on both transports, and
 * TCP keep-alive replies reset a shared counter that the TCP timer uses to declare the link lost.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using com.zalrenix.server.message;
using com.zalrenix.server.transformer;

namespace com.zalrenix.server.client
{

    public class ClientChannel
    {


        /// <summary>
        /// Size of every receive buffer, TCP and UDP. A message longer than this arrives over
        /// several receives and is stitched back together in handleReceivedBuffer.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 2048;

        private Socket tcpSocket;
        /// <summary>
        /// Set to true when the TCP timer starts. While it is false, a timer tick only sets it back
        /// to true and sends nothing.
        /// </summary>
        private bool tcpKeepAliveWatchDog;
        private System.Timers.Timer tcpKeepAlivesTimer;

        private Socket udpSocket = null;
        private bool udpKeepAliveWatchDog;
        private System.Timers.Timer udpKeepAlivesTimer;

        private IPEndPoint remoteIpEndpoint;
        /// <summary>
        /// Guards the socket fields, so that Close, sends and receive re-arming never run against a
        /// socket another thread is nulling.
        /// </summary>
        private readonly object locker = new object();
        private IClientChannelAdaptor adaptor;
        /// <summary>
        /// Bytes from the previous TCP read that did not yet form a whole message.
        /// udpIncompleteBuffer plays the same role for UDP.
        /// </summary>
        byte[] incompleteBuffer = null;
        byte[] udpIncompleteBuffer = null;
        /// <summary>
        /// Number of TCP keep-alive ticks since the last keep-alive response. handleReceivedBuffer
        /// resets it and tcpKeepAliveTimerExpired checks it.
        /// </summary>
        int outstandingKeepAliveCount = 0;


        /// <summary>
        /// Resolves the host once, synchronously, and keeps only the first address returned. A
        /// failed lookup throws from here, and MasterClient.Connect catches it.
        /// </summary>
        internal ClientChannel(IClientChannelAdaptor adaptor, string host, int port)
        {
            this.adaptor = adaptor;
            IPAddress[] addresses = Dns.GetHostAddresses(host);
            remoteIpEndpoint = new IPEndPoint(addresses[0], port);
        }

        public void Connect()
        {
            this.adaptor.DebugLog(" Client Channel Try to Connect. ");

            this.tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs();
            socketEventArg.RemoteEndPoint = remoteIpEndpoint;
            EventHandler<SocketAsyncEventArgs> onConnected = (s, e) =>
            {
                if (e.SocketError == SocketError.Success)
                {

                    this.adaptor.DebugLog("Client Channel Successfully Connected .");
                    this.adaptor.OnConnect(true);
                    this.Receive();
                }
                else
                {
                    this.adaptor.OnConnect(false);
                    this.adaptor.DebugLog("Client Channel Failed to Connect .");

                }
            };
            socketEventArg.Completed += onConnected;
            // When ConnectAsync returns false the connect finished synchronously and Completed
            // will not be raised, so the handler is run by hand on a pool thread.
            if (!this.tcpSocket.ConnectAsync(socketEventArg)) ThreadPool.QueueUserWorkItem(_ => onConnected(null, socketEventArg));
        }

        /// <summary>
        /// Posts one TCP read with a fresh buffer. Each successful completion handles the bytes and
        /// then calls Receive again, so only one read is outstanding at a time.
        /// </summary>
        private void Receive()
        {
            lock (this.locker)
            {
                if (this.tcpSocket != null)

                {

                    SocketAsyncEventArgs receiveArgs = new SocketAsyncEventArgs();
                    receiveArgs.RemoteEndPoint = this.tcpSocket.RemoteEndPoint;
                    receiveArgs.SetBuffer(new byte[MAX_BUFFER_SIZE], 0, MAX_BUFFER_SIZE);
                    EventHandler<SocketAsyncEventArgs> onReceived = (s, e) =>
                    {
                        // Zero bytes means the peer closed the stream. If tcpSocket is already
                        // null, Close ran and no failure is reported.
                        if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
                        {
                            this.handleReceivedBuffer(e, ref this.incompleteBuffer);
                            this.Receive();
                        }
                        else if (this.tcpSocket != null) this.adaptor.OnConnect(false);
                    };
                    receiveArgs.Completed += onReceived;

                    if (!this.tcpSocket.ReceiveAsync(receiveArgs)) ThreadPool.QueueUserWorkItem(_ => onReceived(null, receiveArgs));
                }
            }
        }
        /// <summary>
        /// Joins the leftover bytes to the new chunk and decodes as many whole messages as it can.
        /// Example: 10 leftover bytes plus 30 received gives a 40-byte actualBuffer. If the first
        /// message uses 25 bytes, the remaining 15 are tried next; if the decoder returns null,
        /// those 15 become the new leftover.
        /// </summary>
        private void handleReceivedBuffer(SocketAsyncEventArgs socketEvent, ref byte[] incompleteBuffer)
        {
            byte[] actualBuffer;
            int bytesReceived;

            //handle leftOvers
            if (incompleteBuffer == null)
            {
                actualBuffer = socketEvent.Buffer;
                bytesReceived = socketEvent.BytesTransferred;
            }
            else
            {
                bytesReceived = socketEvent.BytesTransferred + incompleteBuffer.Length;
                actualBuffer = new byte[bytesReceived];

                Buffer.BlockCopy(incompleteBuffer, 0, actualBuffer, 0, incompleteBuffer.Length);
                Buffer.BlockCopy(socketEvent.Buffer, 0, actualBuffer, incompleteBuffer.Length, socketEvent.BytesTransferred);

            }
            // Cleared before parsing, so only a tail that fails to decode survives to the next
            // call.
            incompleteBuffer = null;
            int offset = 0;

            while (offset < bytesReceived)
            {
                int size = bytesReceived - offset;
                byte[] recArray = new byte[size];

                Buffer.BlockCopy(actualBuffer, offset, recArray, 0, size);
                // Each attempt copies everything from offset to the end, because the decoder works
                // out the message length itself.
                GameMessage msg = GameMessageDecoder.decode(recArray);

                if (msg == null)
                {
                    incompleteBuffer = recArray;
                    return;
                }

                if (msg.getType() == GameMessage.TYPE_RESPONSE_MESSAGE)
                {
                    GameResponseMessage responseMsg = (GameResponseMessage)msg;
                    if (responseMsg.getRequestType() == Constatns.METHOD_TYPE_KEEP_ALIVE)
                    {
                        // Any keep-alive response proves the link is alive, so the TCP timer's
                        // missed-tick count starts over.
                        this.outstandingKeepAliveCount = 0;
                    }
                    // Response and notify messages have different header sizes, so the number of
                    // bytes consumed is that type's overhead plus the payload size.
                    offset += Constatns.RESPONSE_MSG_OVERHEAD + msg.getPayLoadSize();
                }
                else
                {
                    offset += Constatns.NOTIFY_MSG_OVERHEAD + msg.getPayLoadSize();
                }
                // The message goes to the adaptor on this socket thread. MasterClient only queues
                // it there.
                this.adaptor.onNewGameMessage(msg);
            }
        }

        /// <summary>
        /// Nulling the sockets under the lock makes the receive handlers stop re-arming and skip
        /// failure reports. The keep-alive timers are left running; disableKeepAlivesTimer stops
        /// them.
        /// </summary>
        public void Close()
        {
            lock (locker)
            {
                adaptor.DebugLog("Closing ClientChannel");
                if (tcpSocket != null)
                {
                    tcpSocket.Close();
                    tcpSocket = null;
                }

                if (udpSocket != null)
                {
                    udpSocket.Close();
                    udpSocket = null;
                }
            }
        }

        internal void disableKeepAlivesTimer()
        {
            if (tcpKeepAlivesTimer != null)
            {
                tcpKeepAlivesTimer.Close();
                tcpKeepAlivesTimer.Dispose();
                tcpKeepAlivesTimer = null;
            }
            if (udpKeepAlivesTimer != null)
            {
                udpKeepAlivesTimer.Close();
                udpKeepAlivesTimer.Dispose();
                udpKeepAlivesTimer = null;
            }

        }

        /// <summary>
        /// Encodes the request before taking the lock and sends it asynchronously. If the TCP
        /// socket is already closed, nothing is sent.
        /// </summary>
        public void sendTcpRequest(GameRequestMessage reqMsg)
        {
            MemoryStream strm = GameRequestEncoder.encode(reqMsg);
            long streamLen = strm.Length;
            // GetBuffer returns the stream's internal array, which can be longer than the data, so
            // only streamLen bytes are handed to the socket.
            byte[] sendBuffer = strm.GetBuffer();

            lock (locker)
            {
                if (tcpSocket != null)
                {
                    var socketEvent = new SocketAsyncEventArgs();
                    socketEvent.RemoteEndPoint = tcpSocket.RemoteEndPoint;
                    socketEvent.UserToken = null;
                    EventHandler<SocketAsyncEventArgs> onSent = (s, e) =>
                    {
                        if (e.SocketError != SocketError.Success)
                        {
                            // Any failed send is reported the same way as a lost connection.
                            adaptor.OnConnect(false);
                        }
                        else
                        {
                            // A completed sign-out send is what drives the adaptor's disconnect
                            // sequence.
                            if (reqMsg.getRequestType() == Constatns.METHOD_TYPE_SIGNOUT)
                            {
                                adaptor.onSignOutSent();
                            }
                        }
                    };
                    socketEvent.Completed += onSent;
                    socketEvent.SetBuffer(sendBuffer, 0, (int)streamLen);
                    if (!tcpSocket.SendAsync(socketEvent)) ThreadPool.QueueUserWorkItem(_ => onSent(null, socketEvent));
                }
            }

        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on pool threads, so the keep-alive counter is touched
        /// by both timer threads and receive threads.
        /// </summary>
        internal void startTcpKeepAlives()
        {
            tcpKeepAlivesTimer = new System.Timers.Timer(Constatns.TCP_KEEP_ALIVE_FREQUENCY_MILLIS);
            tcpKeepAlivesTimer.Elapsed += new ElapsedEventHandler(tcpKeepAliveTimerExpired);
            tcpKeepAlivesTimer.Start();
            tcpKeepAliveWatchDog = true;

        }
        /// <summary>
        /// Counts every tick and sends a keep-alive. Once the count passes
        /// MAX_OUTSTANDING_KEEPALIVE_COUNTS without a keep-alive response, it resets the count and
        /// reports the connection as failed instead of sending.
        /// </summary>
        private void tcpKeepAliveTimerExpired(System.Object source, ElapsedEventArgs e)
        {
            GameRequestMessage reqMsg = keepAlivesMessageBuilder();
            if (!tcpKeepAliveWatchDog)
            {
                tcpKeepAliveWatchDog = true;
            }
            else
            {
                outstandingKeepAliveCount++;
                if (outstandingKeepAliveCount > Constatns.MAX_OUTSTANDING_KEEPALIVE_COUNTS)
                {
                    outstandingKeepAliveCount = 0;
                    adaptor.OnConnect(false);
                }
                else
                    sendTcpRequest(reqMsg);
            }
        }
        /// <summary>
        /// Sends the UDP init request carrying the session id, then starts receiving. The receiver
        /// needs udpSocket, which sendUDPRequest creates for an init-type request.
        /// </summary>
        internal void initUDP(int sessionId)
        {
            byte[] saltBytes = new byte[0];

            byte resultType = 1;
            byte requestType = Constatns.METHOD_TYPE_UDP_INIT;
            byte messageType = Constatns.TYPE_UDP_INIT;
            GameRequestMessage reqMsg = new GameRequestMessage(messageType, sessionId, requestType, resultType, saltBytes);
            sendUDPRequest(reqMsg);

            //Start Receiver
            startUDPRecv();
        }
        internal void startUDPRecv()
        {
            SocketAsyncEventArgs receiveArgs = new SocketAsyncEventArgs();
            receiveArgs.RemoteEndPoint = remoteIpEndpoint;
            receiveArgs.SetBuffer(new byte[MAX_BUFFER_SIZE], 0, MAX_BUFFER_SIZE);
            // Set to null first so the lambda can refer to itself when it re-arms.
            EventHandler<SocketAsyncEventArgs> onReceived = null;
            onReceived = (s, e) =>
            {
                lock (this.locker)
                {
                    // After Close has nulled udpSocket, a completion ends the loop without
                    // re-arming.
                    if (this.udpSocket == null) return;
                    if (e.SocketError == SocketError.Success)
                    {
                        this.handleReceivedBuffer(e, ref this.udpIncompleteBuffer);
                    }
                    else if (e.SocketError != SocketError.ConnectionReset && e.SocketError != SocketError.OperationAborted) return;
                    if (!this.udpSocket.ReceiveAsync(receiveArgs)) ThreadPool.QueueUserWorkItem(_ => onReceived(null, receiveArgs));
                }
            };
            receiveArgs.Completed += onReceived;
            if (!udpSocket.ReceiveAsync(receiveArgs)) ThreadPool.QueueUserWorkItem(_ => onReceived(null, receiveArgs));
        }
        /// <summary>
        /// Creates a new UDP socket when the request type equals TYPE_UDP_INIT. Otherwise it sends
        /// only if a socket already exists and returns silently if not. The send is synchronous.
        /// </summary>
        public void sendUDPRequest(GameRequestMessage reqMsg)
        {


            if (reqMsg.getRequestType() == Constatns.TYPE_UDP_INIT)
            {
                udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            }
            if (udpSocket == null)
            {
                return;
            }
            MemoryStream strm = GameRequestEncoder.encode(reqMsg);
            // ToArray copies exactly the encoded bytes, unlike GetBuffer in the TCP path.
            byte[] sendBuffer = strm.ToArray();
            udpSocket.SendTo(sendBuffer, remoteIpEndpoint);

        }
        /// <summary>
        /// Starts the UDP timer only once, so repeated calls have no effect.
        /// </summary>
        internal void startUdpKeepAlives()
        {
            if (udpKeepAlivesTimer == null)
            {
                udpKeepAlivesTimer = new System.Timers.Timer(Constatns.UDP_KEEP_ALIVE_FREQUENCY_MILLIS);
                udpKeepAlivesTimer.Elapsed += new ElapsedEventHandler(udpKeepAliveTimerExpired);
                udpKeepAlivesTimer.Start();
                udpKeepAliveWatchDog = true;
            }
        }
        /// <summary>
        /// The UDP tick keeps no missed-reply count, so UDP silence never marks the connection as
        /// lost.
        /// </summary>
        private void udpKeepAliveTimerExpired(System.Object source, ElapsedEventArgs e)
        {
            GameRequestMessage reqMsg = keepAlivesMessageBuilder();
            if (udpKeepAliveWatchDog)
            {
                sendUDPRequest(reqMsg);
            }
            else
                udpKeepAliveWatchDog = true;
        }

        public void update()
        {
        }

        /// <summary>
        /// Takes the player id from GameClient.Instance.sessionId, so that instance must exist
        /// before any keep-alive timer fires.
        /// </summary>
        private static GameRequestMessage keepAlivesMessageBuilder()
        {
            byte resultType = 0;
            byte requestType = Constatns.METHOD_TYPE_KEEP_ALIVE;
            byte messageType = GameMessageTypesEnum.DATA_TYPE_NONE;
            byte[] payData = System.Text.Encoding.UTF8.GetBytes("");
            int playerId = GameClient.Instance.sessionId;
            return new GameRequestMessage(requestType, playerId, resultType, messageType, payData);
        }

    }

}
