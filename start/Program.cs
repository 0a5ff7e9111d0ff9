// The start: runs the stand-in servers and the game's scene, and takes typed input on the engine stand-in's host.
using System;
using UnityEngine;
using UnityEngine.Host;
using DalreTro.StandIn;

public static class Program
{
    public static void Main(string[] args)
    {
        bool servers = Array.IndexOf(args, "--no-servers") < 0;
        args = Array.FindAll(args, a => a != "--no-servers");
        // Reads argument i as a port, or falls back to default d; for example, the arguments
        // "5000" give ports 5000, 47211 and 47212.
        int Port(int i, int d) => args.Length > i && int.TryParse(args[i], out int p) ? p : d;
        if (servers) StandInServers.Start(Port(0, 47210), Port(1, 47211), Port(2, 47212));
        // Only a numeric first argument points the game's server, internet check and Facebook
        // picture URLs at that local port.
        if (args.Length > 0 && int.TryParse(args[0], out int web))
        {
            var net = com.zalrenix.dalretro.data.NetworkData.Instance;
            net.localServerIp = net.onlineServerIp = "127.0.0.1:" + web;
            net.internetCheckingUrl = "http://127.0.0.1:" + web + "/";
            FB.StandInPictureUrl = "http://127.0.0.1:" + web + "/fb/picture.png";
        }
        Scene.Build();
        Host.Wait(1);
        Console.WriteLine(Host.Screen());
        for (string line; !Application.quitCalled && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Host.Execute(line.Trim().Length == 0 ? "wait 1" : line));
        PlayerPrefs.Save();
        if (servers) StandInServers.Stop();
    }
}
