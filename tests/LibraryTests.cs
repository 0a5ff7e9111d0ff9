using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using com.zalrenix.server.client;
using com.zalrenix.server.events;
using com.zalrenix.server.listener;
using com.zalrenix.server.message;
using com.zalrenix.server.transformer;
using UnityEngine.Host;
using Xunit;

[Collection("game")]
public class LibraryTests : IMasterRequestListener
{
    /// <summary>
    /// Each stays null until its callback fires, and the test waits for it to become non-null.
    /// xUnit builds a new instance per test, so every test starts with all of them null.
    /// </summary>
    byte? connected, disconnected;
    AllServerEvent servers;
    string custom;

    public void onConnectDone(byte result) => connected = result;
    public void onDisconnectDone(byte result) => disconnected = result;
    public void onGetAllServerDone(AllServerEvent eventObj) => servers = eventObj;
    /// <summary>
    /// Sender and text are joined into one string, so a single assert can check both the sender id
    /// and the JSON.
    /// </summary>
    public void onCustomMessageReceived(int sender, byte[] payload) => custom = sender + " " + Encoding.UTF8.GetString(payload);

    [Fact]
    public void MasterClientFetchesServersAndGetsTheReplyToACustomMessage()
    {
        int port = Game.port;
        try
        {
            MasterClient.initialize();
            var client = MasterClient.Instance;
            client.AddMasterRequestListener(this);
            // This result only covers the request; the connection's own result arrives later
            // through onConnectDone.
            Assert.Equal(Constatns.RESULT_SUCCESS, client.Connect("127.0.0.1", port + 1));
            Assert.True(Host.WaitUntil(() => connected != null));
            Assert.Equal(Constatns.RESULT_SUCCESS, connected);

            client.GetAllServers();
            Assert.True(Host.WaitUntil(() => servers != null));
            var server = Assert.Single(servers.GetServers());
            Assert.Equal(port + 2, server.port);

            client.sendCustomMessage(Encoding.UTF8.GetBytes("{\"request_type\":\"game_server\",\"player_id\":\"p1\"}"));
            Assert.True(Host.WaitUntil(() => custom != null));
            // The reply comes from the PLAYER_ID_BROADCAST sender, and its JSON names the game
            // server's port.
            Assert.StartsWith(Constatns.PLAYER_ID_BROADCAST + " ", custom);
            Assert.Contains("\"port\":" + (port + 2), custom);

            client.Disconnect();
            Assert.True(Host.WaitUntil(() => disconnected != null));
            Assert.False(client.isConnected);
        }
        finally
        {
            // Runs even when an assert fails, so the next test does not start with this test's
            // engine state.
            Host.Reset();
        }
    }

    /// <summary>
    /// Builds a response frame: byte 0 is the message type, byte 1 the request type, byte 8 the
    /// payload length and the payload after RESPONSE_MSG_OVERHEAD bytes; the other header bytes
    /// stay zero. The length is one byte, so payloads must stay under 256 bytes. For example,
    /// {"a":1} is 7 bytes, so byte 8 is 7 and the frame is the overhead plus 7.
    /// </summary>
    static byte[] Wire(byte requestType, string json)
    {
        byte[] payload = Encoding.UTF8.GetBytes(json);
        byte[] wire = new byte[Constatns.RESPONSE_MSG_OVERHEAD + payload.Length];
        wire[0] = GameMessage.TYPE_RESPONSE_MESSAGE;
        wire[1] = requestType;
        wire[8] = (byte)payload.Length;
        payload.CopyTo(wire, Constatns.RESPONSE_MSG_OVERHEAD);
        return wire;
    }

    [Fact]
    public void DecoderReadsAMessageOnlyOnceItIsComplete()
    {
        byte[] wire = Wire(21, "{\"a\":1}");
        // Every strict prefix, the empty one included, must decode to null; only the whole frame
        // gives a message.
        for (int cut = 0; cut < wire.Length; cut++)
            Assert.Null(GameMessageDecoder.decode(wire[..cut]));
        var msg = Assert.IsType<GameResponseMessage>(GameMessageDecoder.decode(wire));
        Assert.Equal(21, msg.getRequestType());
        Assert.Equal(Encoding.UTF8.GetBytes("{\"a\":1}"), msg.getPayLoad());
    }

    sealed class Adaptor : IClientChannelAdaptor
    {
        public readonly List<GameMessage> messages = new List<GameMessage>();
        public void OnConnect(bool success) { }
        public void onNewGameMessage(GameMessage msg) { lock (messages) messages.Add(msg); }
        public void onSignOutSent() { }
        public void DebugLog(string msg) { }
    }

    // The channel's UDP side: a datagram holds just its message, a reply reaches the adaptor, and closing while a
    // receive is pending ends the receive loop.
    [Fact]
    public void UdpInitSendsOneWholeDatagramReadsTheReplyAndClosesWhileReceiving()
    {
        using var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var adaptor = new Adaptor();
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // The constructor is not public, so the channel is built by reflection from the adaptor,
        // the host and the server socket's ephemeral port.
        var channel = (ClientChannel)Activator.CreateInstance(typeof(ClientChannel), flags, null,
            new object[] { adaptor, "127.0.0.1", ((IPEndPoint)server.Client.LocalEndPoint).Port }, null);
        typeof(ClientChannel).GetMethod("initUDP", flags).Invoke(channel, new object[] { 7 });
        var client = new IPEndPoint(IPAddress.Any, 0);
        // One Receive returns one datagram, and its 12 bytes show nothing past the message was
        // sent.
        Assert.Equal(12, server.Receive(ref client).Length);
        byte[] reply = Wire(Constatns.METHOD_TYPE_UDP_INIT, "{}");
        server.Send(reply, reply.Length, client);
        // The adaptor is filled from another thread, hence the lock; the wait allows 5 seconds for
        // exactly one message.
        Assert.True(SpinWait.SpinUntil(() => { lock (adaptor.messages) return adaptor.messages.Count == 1; }, 5000));
        channel.Close();
        // The pause gives the receive loop time to end before the test returns and the server
        // socket is disposed.
        Thread.Sleep(300);
    }
}
