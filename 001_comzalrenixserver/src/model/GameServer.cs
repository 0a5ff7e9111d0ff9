/*
 * Endpoint description holding a host, a port and zone names, each set once by the constructor
 * into a readonly field.
 */
namespace com.zalrenix.server.model
{
    public class GameServer
    {
        public readonly string host;
        public readonly int port;
        public readonly string[] zones;

        public GameServer(string host, int port, string[] zones)
        {
            this.host = host;
            this.port = port;
            this.zones = zones;
        }
    }
}
