using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Gateway;
using LorleDor;
using LorleDor.Diagnostics;
using LorleDor.Messaging;
using Xunit;

// Every test shares MessageController.Settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorleDor.Tests
{
    /// <summary>
    /// Starts the gateway stand-in in-process once, and gives each test fresh settings that
    /// reach it as their proxy, a fresh account on it, and the lines the library logs.
    /// </summary>
    static class StandIn
    {
        static GatewayServer _server;
        static int _accounts;
        public static readonly List<string> Log = new List<string>();

        static StandIn()
        {
            Logger.MessageLogged += delegate(object sender, LoggerEventArgs e) { lock (Log) Log.Add(e.Text); };
        }

        public static GatewayServer Server
        {
            get
            {
                if (_server == null)
                {
                    _server = new GatewayServer();
                    _server.Start(0);
                }
                return _server;
            }
        }

        /// <summary>New default settings whose proxy is the stand-in (or the given port).</summary>
        public static ServerSettings Reset(int port = 0)
        {
            MessageController.DisableEvents = false;
            MessageController.Settings = new ServerSettings();
            MessageController.Settings.Proxy.UseProxy = true;
            MessageController.Settings.Proxy.HostName = "127.0.0.1";
            MessageController.Settings.Proxy.Port = port == 0 ? Server.Port : port;
            lock (Log) Log.Clear();
            return MessageController.Settings;
        }

        /// <summary>A new account on the stand-in with the given credit.</summary>
        public static Account NewAccount(int credits = 100)
        {
            string user = "user" + ++_accounts;
            Server.AddAccount(user, "secret1", credits);
            return new Account(user, "secret1");
        }

        public static bool Logged(string text)
        {
            lock (Log) return Log.Exists(l => l.Contains(text));
        }

        /// <summary>A loopback port where nothing listens.</summary>
        public static int DeadPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
