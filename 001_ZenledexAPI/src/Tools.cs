using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Globalization;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Zenledex.API
{
    public static class HttpTools
    {
        public static async Task<string> GetAsync(string uri)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // Gzip and deflate bodies are decompressed before the reader sees them.
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            var webResponse = await request.GetResponseAsync();

            using (var response = (HttpWebResponse)webResponse)
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                return await reader.ReadToEndAsync();
            }
        }

    }

    public class LauncherVersion
    {
        public string VersionNumber { get; set; }
        public string VersionUrl { get; set; }
        public DateTime Added { get; set; }
    }
    public static class Networking
    {
        public static bool CheckConnections(string zenledexServerUrl)
        {
            // The general probe runs first; the server is only contacted when it succeeds.
            return CheckForInternetConnection() && CheckForInternetConnection(zenledexServerUrl);
        }

        private static bool CheckForInternetConnection(string url = null, int timeoutMs = 3000)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(url))
                {
                    // The probe site is chosen by the installed UI culture, so regions where the
                    // default probe may be blocked use a local site.
                    var culture = CultureInfo.InstalledUICulture.Name;
                    if (culture.StartsWith("fa"))
                    {
                        url = "http://www.aparat.com";
                    }
                    else if (culture.StartsWith("zh"))
                    {
                        url = "http://www.baidu.com";
                    }
                    else
                    {
                        url = "http://www.gstatic.com/generate_204";
                    }

                }
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.KeepAlive = false;
                request.Timeout = timeoutMs;
                // Any response counts as reachable; error statuses, timeouts and DNS failures
                // throw and give false.
                using (var response = (HttpWebResponse)request.GetResponse())
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
    public class VersionChecker
    {
        // ZENLEDEX_API_URL, read each time the URL is built, points runs and tests at another server.
        static string ApiUrl => Environment.GetEnvironmentVariable("ZENLEDEX_API_URL") ?? "https://zenledex.com/?modul=apiupdater";

        public static LauncherVersion IsUpdateAvailable(string currentVersion)
        {
            var url = ApiUrl + "&action=cylatraupdateavailable";
            url = url + "&currentversion=" + currentVersion;

            var task = Task.Run(() => HttpTools.GetAsync(url));
            // Waits at most 2 seconds (2000 ms) for the request; the task is not cancelled and
            // keeps running in the background when the wait times out. WaitAny, unlike Wait,
            // does not throw when the request fails.
            Task.WaitAny(new Task[] { task }, (int)TimeSpan.FromSeconds(2).TotalMilliseconds);

            // A timed-out, cancelled or failed request (an error status among them) yields null,
            // so callers treat "no answer" the same as "no update".
            if (task.IsCompleted == false || task.IsCanceled || task.IsFaulted)
                return null;

            var json = task.Result;
            // An empty body or a JSON empty string ("") means no newer version exists.
            if (string.IsNullOrWhiteSpace(json) || json.Equals(@"""""")) return null;

            return JsonConvert.DeserializeObject<LauncherVersion>(json);
        }
    }
}
