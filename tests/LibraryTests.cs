using System.Text;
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
    byte? connected, disconnected;
    AllServerEvent servers;
    string custom;

    public void onConnectDone(byte result) => connected = result;
    public void onDisconnectDone(byte result) => disconnected = result;
    public void onGetAllServerDone(AllServerEvent eventObj) => servers = eventObj;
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
            Assert.Equal(Constatns.RESULT_SUCCESS, client.Connect("127.0.0.1", port + 1));
            Assert.True(Host.WaitUntil(() => connected != null));
            Assert.Equal(Constatns.RESULT_SUCCESS, connected);

            client.GetAllServers();
            Assert.True(Host.WaitUntil(() => servers != null));
            var server = Assert.Single(servers.GetServers());
            Assert.Equal(port + 2, server.port);

            client.sendCustomMessage(Encoding.UTF8.GetBytes("{\"request_type\":\"game_server\",\"player_id\":\"p1\"}"));
            Assert.True(Host.WaitUntil(() => custom != null));
            Assert.StartsWith(Constatns.PLAYER_ID_BROADCAST + " ", custom);
            Assert.Contains("\"port\":" + (port + 2), custom);

            client.Disconnect();
            Assert.True(Host.WaitUntil(() => disconnected != null));
            Assert.False(client.isConnected);
        }
        finally
        {
            Host.Reset();
        }
    }

    [Fact]
    public void DecoderReadsAMessageOnlyOnceItIsComplete()
    {
        byte[] payload = Encoding.UTF8.GetBytes("{\"a\":1}");
        byte[] wire = new byte[Constatns.RESPONSE_MSG_OVERHEAD + payload.Length];
        wire[0] = GameMessage.TYPE_RESPONSE_MESSAGE;
        wire[1] = 21;
        wire[8] = (byte)payload.Length;
        payload.CopyTo(wire, Constatns.RESPONSE_MSG_OVERHEAD);
        for (int cut = 0; cut < wire.Length; cut++)
            Assert.Null(GameMessageDecoder.decode(wire[..cut]));
        var msg = Assert.IsType<GameResponseMessage>(GameMessageDecoder.decode(wire));
        Assert.Equal(21, msg.getRequestType());
        Assert.Equal(payload, msg.getPayLoad());
    }
}
