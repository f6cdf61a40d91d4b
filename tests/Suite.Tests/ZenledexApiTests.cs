/*
 * Tests HTTP retrieval, the connection check and the version query against the StandInServer class
 * fixture, plus two RawServer instances for replies it does not give. ZENLEDEX_API_URL is
 * process-wide, so the timeout test points it at a RawServer and then restores the fixture's URL.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Zenledex.API;

namespace Suite.Tests
{
    public class ZenledexApiTests : IClassFixture<StandInServer>
    {
        private readonly StandInServer standIn;

        public ZenledexApiTests(StandInServer standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public async Task GetAsync_returns_the_body_as_text()
        {
            // ApiUrl already carries a query string, so more parameters are appended with &.
            string body = await HttpTools.GetAsync(standIn.Server.ApiUrl + "&action=cylatraupdateavailable&currentversion=1.0.0.0");

            Assert.Contains("\"VersionNumber\":\"1.1.0.0\"", body);
        }

        [Fact]
        public void CheckConnections_is_true_when_probe_and_server_answer()
        {
            Assert.True(Networking.CheckConnections("http://zenledex.example/"));
        }

        [Fact]
        public void IsUpdateAvailable_gives_the_newest_release_above_the_current_version()
        {
            LauncherVersion newer = VersionChecker.IsUpdateAvailable("1.0.0.0");

            Assert.Equal("1.1.0.0", newer.VersionNumber);
            Assert.Equal(new DateTime(2026, 9, 14, 9, 0, 0), newer.Added);
            Assert.EndsWith("/releases/CylaTra_1.1.0.0.zip", newer.VersionUrl);
        }

        [Fact]
        public void IsUpdateAvailable_is_null_when_none_is_newer()
        {
            Assert.Null(VersionChecker.IsUpdateAvailable("1.1.0.0"));
        }

        [Fact]
        public async Task GetAsync_decompresses_a_gzip_body()
        {
            byte[] body;
            using (var compressed = new MemoryStream())
            {
                // Disposing the GZipStream writes the gzip trailer before ToArray; 6 is the byte
                // length of "packed".
                using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
                    gzip.Write(Encoding.UTF8.GetBytes("packed"), 0, 6);
                body = compressed.ToArray();
            }
            // Content-Length equals the compressed size, and Connection: close ends the exchange
            // after the body.
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Encoding: gzip\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");

            using (var server = new RawServer(head.Concat(body).ToArray()))
                Assert.Equal("packed", await HttpTools.GetAsync(server.Url));
        }

        [Fact]
        public void CheckConnections_is_false_when_the_server_refuses()
        {
            Assert.False(Networking.CheckConnections($"http://127.0.0.1:{StandInServer.FreePort()}/"));
        }

        [Fact]
        public void IsUpdateAvailable_is_null_without_an_answer_within_two_seconds_or_with_an_error_status()
        {
            // With a null answer, RawServer reads the request and never replies.
            using (var silent = new RawServer(null))
            {
                Environment.SetEnvironmentVariable("ZENLEDEX_API_URL", silent.Url + "?modul=apiupdater");
                var watch = Stopwatch.StartNew();

                Assert.Null(VersionChecker.IsUpdateAvailable("1.0.0.0"));
                // The elapsed time of about 1.9 to 4 s shows the query gives up after a timeout
                // near two seconds and returns null.
                Assert.InRange(watch.ElapsedMilliseconds, 1900, 4000);
            }
            using (var failing = new RawServer(Encoding.ASCII.GetBytes("HTTP/1.1 500 Internal Server Error\r\nContent-Length: 0\r\nConnection: close\r\n\r\n")))
            {
                Environment.SetEnvironmentVariable("ZENLEDEX_API_URL", failing.Url + "?modul=apiupdater");

                // A 500 status also yields null instead of an exception.
                Assert.Null(VersionChecker.IsUpdateAvailable("1.0.0.0"));
            }
            // Restores the fixture's URL for the tests that run after this one.
            Environment.SetEnvironmentVariable("ZENLEDEX_API_URL", standIn.Server.ApiUrl);
        }
    }
}
