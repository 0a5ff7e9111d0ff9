// Stands in for the DalreTro web, master and game servers: the program, its listeners, the wire codec and the web pages.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace DalreTro.StandIn
{
    public static class StandInServers
    {
        internal static readonly object gate = new object();
        internal static World world;
        public static string UpdateLink = Environment.GetEnvironmentVariable("DALRETRO_UPDATE_LINK");
        static readonly List<TcpListener> listeners = new List<TcpListener>();
        static readonly List<TcpClient> clients = new List<TcpClient>();

        public static void Main(string[] args)
        {
            int Port(int i, int d) => args.Length > i ? int.Parse(args[i]) : d;
            Start(Port(0, 47210), Port(1, 47211), Port(2, 47212));
            Console.WriteLine("web " + world.webPort + ", master " + world.masterPort + ", game " + world.gamePort + " on 127.0.0.1");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int webPort = 47210, int masterPort = 47211, int gamePort = 47212)
        {
            lock (gate)
            {
                Stop();
                world = new World(webPort, masterPort, gamePort);
                World w = world;
                Listen(webPort, c => Web.Serve(c, w));
                Listen(masterPort, c => new Conn(c).Run(w, w.Master));
                Listen(gamePort, c => new Conn(c).Run(w, w.Game));
            }
        }

        public static void Stop()
        {
            lock (gate)
            {
                world = null;
                foreach (var l in listeners) l.Stop();
                foreach (var c in clients) c.Close();
                listeners.Clear();
                clients.Clear();
            }
        }

        static void Listen(int port, Action<TcpClient> serve)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            listeners.Add(listener);
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient c;
                    try { c = listener.AcceptTcpClient(); } catch { return; }
                    c.NoDelay = true;
                    lock (gate) clients.Add(c);
                    new Thread(() =>
                    {
                        try { serve(c); } catch { }
                        c.Close();
                        lock (gate) clients.Remove(c);
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }
    }

    class Conn
    {
        public const byte ALL_SERVERS = 10, CUSTOM = 11, SIGNOUT = 14, KEEP_ALIVE = 63;
        public const byte AUTH = 20, ZONE = 21, JOIN = 22, LEAVE = 23, ROOM_UPDATE = 24, CHAT = 25;
        public const byte BROADCAST = 1, ROOM_NOTIFY = 2;

        readonly TcpClient tcp;
        readonly NetworkStream stream;
        public Player player;

        public Conn(TcpClient tcp) { this.tcp = tcp; stream = tcp.GetStream(); }

        public void Run(World w, Action<Conn, byte, string> handle)
        {
            var header = new byte[12];
            try
            {
                while (Read(header))
                {
                    int size = Int(header, 8);
                    if (header[0] != 0 || size < 0 || size > 1 << 20) break;
                    var payload = new byte[size];
                    if (!Read(payload) || header[1] == SIGNOUT) break;
                    lock (StandInServers.gate)
                    {
                        if (StandInServers.world != w) break;
                        handle(this, header[1], Encoding.UTF8.GetString(payload));
                    }
                }
            }
            catch (Exception) { }
            lock (StandInServers.gate) w.Closed(this);
        }

        bool Read(byte[] buf)
        {
            for (int n = 0, r; n < buf.Length; n += r)
                if ((r = stream.Read(buf, n, buf.Length - n)) <= 0) return false;
            return true;
        }

        static int Int(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        public void Respond(byte requestType, byte result, JsonNode json) => Send(new byte[] { 1, requestType, result, 0 }, json);

        public void Notify(byte updateType, JsonNode json) => Send(new byte[] { 2, updateType, 0 }, json);

        void Send(byte[] head, JsonNode json)
        {
            byte[] payload = json == null ? new byte[0] : Encoding.UTF8.GetBytes(json.ToJsonString());
            var buf = new byte[head.Length + 5 + payload.Length];
            head.CopyTo(buf, 0);
            int i = head.Length;
            buf[i] = (byte)(payload.Length == 0 ? 0 : 2);
            for (int k = 0; k < 4; k++) buf[i + 1 + k] = (byte)(payload.Length >> (24 - 8 * k));
            payload.CopyTo(buf, i + 5);
            try { lock (this) stream.Write(buf, 0, buf.Length); } catch (Exception) { }
        }
    }

    static class Web
    {
        static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void Serve(TcpClient c, World w)
        {
            var stream = c.GetStream();
            var head = new StringBuilder();
            var buf = new byte[1024];
            while (!head.ToString().Contains("\r\n\r\n") && head.Length < 16384)
            {
                int n = stream.Read(buf, 0, buf.Length);
                if (n <= 0) return;
                head.Append(Encoding.ASCII.GetString(buf, 0, n));
            }
            string[] line = head.ToString().Split("\r\n")[0].Split(' ');
            string path = line.Length > 1 ? line[1].Split('?')[0] : "";
            string status = "200 OK", type = "text/html";
            byte[] body;
            if (path == "/master_servers.json")
            {
                type = "application/json";
                var list = new JsonArray(new JsonObject { ["host"] = "127.0.0.1", ["port"] = w.masterPort });
                body = Encoding.UTF8.GetBytes(new JsonObject { ["master_servers"] = list }.ToJsonString());
            }
            else if (path == "/")
                body = Encoding.UTF8.GetBytes("<html><body>DalreTro</body></html>");
            else if ((path.StartsWith("/bots/") || path.StartsWith("/fb/")) && path.EndsWith(".png"))
            {
                type = "image/png";
                body = png;
            }
            else
            {
                status = "404 Not Found";
                body = Encoding.UTF8.GetBytes("not found");
            }
            string headers = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(headers));
            if (line[0] != "HEAD") stream.Write(body);
        }
    }
}
