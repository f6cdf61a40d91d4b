using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using Zenledex.Stubs;

// The update API's address is a process-wide setting (ZENLEDEX_API_URL), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Suite.Tests
{
    /// <summary>
    /// Starts the stand-in update server for a test class and points Zenledex.API at it: the update
    /// API through ZENLEDEX_API_URL, every other host through the server as proxy.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        public UpdateServer Server { get; }

        public StandInServer()
        {
            Server = new UpdateServer(FreePort(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "releases"));
            WebRequest.DefaultWebProxy = new WebProxy($"http://127.0.0.1:{Server.Port}");
            Environment.SetEnvironmentVariable("ZENLEDEX_API_URL", Server.ApiUrl);
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ZENLEDEX_API_URL", null);
            Server.Dispose();
        }
    }

    /// <summary>
    /// A one-request HTTP server for answers the stand-in does not give: a fixed raw answer, or
    /// none at all (answer null) until it is disposed.
    /// </summary>
    public sealed class RawServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient client;

        public string Url { get; }

        public RawServer(byte[] answer)
        {
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            new Thread(() =>
            {
                client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                if (answer != null)
                {
                    stream.Write(answer, 0, answer.Length);
                    client.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            client?.Close();
            listener.Stop();
        }
    }
}
