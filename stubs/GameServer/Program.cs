// Stand-in for the game's two servers, which are not in the code: the HTTP API that WebServers
// calls (with the AssetInfo.xml, asset bundles and TTS audio the client fetches) and the socket
// game server the mini-games play against. All state lives in memory, seeded from GameServer.json.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Pritenor.Serialization;

namespace GameServer
{
    static class Program
    {
        /// <summary>Guards State: the HTTP requests and the socket sessions run on their own threads.</summary>
        internal static readonly object Gate = new object();
        internal static JObject State;
        internal static readonly Random Random = new Random();

        static void Main()
        {
            BinarySerializer.IsLittleEndian = false;   // big-endian, as the client sets it
            string data = Environment.GetEnvironmentVariable("GAMESERVER_DATA")
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.json");
            State = JObject.Parse(File.ReadAllText(data));
            int httpPort = Setting("GAMESERVER_HTTP_PORT", 6061), socketPort = Setting("GAMESERVER_SOCKET_PORT", 9001);
            GameSocket.Start(socketPort);
            Console.WriteLine("GameServer: state from {0}; HTTP on http://127.0.0.1:{1}/ ; socket game server on port {2}",
                data, httpPort, socketPort);
            WebApi.Run(httpPort);
        }

        static int Setting(string name, int fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
        }

        internal static JObject Account(string account)
        {
            return State["accounts"].OfType<JObject>().FirstOrDefault(a => (string)a["uaccount"] == account);
        }
    }
}
