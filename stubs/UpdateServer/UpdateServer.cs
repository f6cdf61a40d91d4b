// Stand-in for the Zenledex update server, which can't be had here. It answers the update API
// (modul=apiupdater&action=cylatraupdateavailable&currentversion=V) from the releases listed in
// releases/releases.json, serves each release's folder as a zip at its VersionUrl, and, named as
// the proxy in http_proxy, answers any other plain GET, so that Networking.CheckConnections can
// succeed on this machine. Only requests from this machine are answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zenledex.API;

namespace Zenledex.Stubs
{
    public class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string releasesDir;

        public int Port { get; }

        /// <summary>The value for ZENLEDEX_API_URL that points VersionChecker at this server.</summary>
        public string ApiUrl => $"http://127.0.0.1:{Port}/?modul=apiupdater";

        public UpdateServer(int port, string releasesDir)
        {
            Port = port;
            this.releasesDir = releasesDir;
            // "*" and not 127.0.0.1, so that requests sent to it as a proxy are answered too.
            listener.Prefixes.Add($"http://*:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        public List<LauncherVersion> Releases()
        {
            var releases = JsonConvert.DeserializeObject<List<LauncherVersion>>(File.ReadAllText(Path.Combine(releasesDir, "releases.json")));
            foreach (var release in releases)
                release.VersionUrl = $"http://127.0.0.1:{Port}/releases/CylaTra_{release.VersionNumber}.zip";
            return releases;
        }

        /// <summary>The newest release above currentVersion, or null. An unreadable version counts as 0.</summary>
        public LauncherVersion NewestAbove(string currentVersion)
        {
            System.Version.TryParse(currentVersion, out System.Version current);
            return Releases()
                .Where(r => System.Version.Parse(r.VersionNumber) > (current ?? new System.Version(0, 0)))
                .OrderByDescending(r => System.Version.Parse(r.VersionNumber))
                .FirstOrDefault();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Console.Error.WriteLine(e.Message); }
                finally { context.Response.Close(); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            if (!IPAddress.IsLoopback(request.RemoteEndPoint.Address))
            {
                response.StatusCode = 403;
                return;
            }
            Console.WriteLine("{0} {1}", request.HttpMethod, request.Url);

            if (request.QueryString["modul"] == "apiupdater" && request.QueryString["action"] == "cylatraupdateavailable")
            {
                var newest = NewestAbove(request.QueryString["currentversion"]);
                WriteText(context, newest == null ? "\"\"" : JsonConvert.SerializeObject(newest), "application/json");
            }
            else if (request.Url.AbsolutePath.StartsWith("/releases/CylaTra_") && request.Url.AbsolutePath.EndsWith(".zip"))
            {
                string version = request.Url.AbsolutePath.Substring("/releases/CylaTra_".Length).Replace(".zip", "");
                string folder = Path.Combine(releasesDir, version);
                if (!Releases().Any(r => r.VersionNumber == version) || !Directory.Exists(folder))
                {
                    response.StatusCode = 404;
                    return;
                }
                byte[] zip = Zip(folder);
                response.ContentType = "application/zip";
                response.ContentLength64 = zip.Length;
                response.OutputStream.Write(zip, 0, zip.Length);
            }
            else if (request.Url.AbsolutePath.EndsWith("generate_204"))
            {
                response.StatusCode = 204;
            }
            else
            {
                WriteText(context, "OK", "text/plain");
            }
        }

        /// <summary>Text answers are gzip-compressed when the client accepts it.</summary>
        private static void WriteText(HttpListenerContext context, string text, string contentType)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            if ((context.Request.Headers["Accept-Encoding"] ?? "").Contains("gzip"))
            {
                using (var compressed = new MemoryStream())
                {
                    using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
                        gzip.Write(body, 0, body.Length);
                    body = compressed.ToArray();
                }
                context.Response.AddHeader("Content-Encoding", "gzip");
            }
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        private static byte[] Zip(string folder)
        {
            using (var buffer = new MemoryStream())
            {
                using (var archive = new ZipArchive(buffer, ZipArchiveMode.Create))
                {
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        string entryName = file.Substring(folder.Length + 1).Replace('\\', '/');
                        using (var entry = archive.CreateEntry(entryName).Open())
                        using (var source = File.OpenRead(file))
                            source.CopyTo(entry);
                    }
                }
                return buffer.ToArray();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
