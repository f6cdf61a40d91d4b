// Starts the stand-in update server: UpdateServer.exe [port] [releases folder].
using System;
using System.IO;
using System.Threading;

namespace Zenledex.Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            string releases = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "releases");
            using (var server = new UpdateServer(port, releases))
            {
                Console.WriteLine("Stand-in update server on port {0}; ZENLEDEX_API_URL={1}", port, server.ApiUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
