// Calls the three jobs of Zenledex.API and prints what came back:
// ZenledexApiExample.exe <server url> <current version>
using System;
using Zenledex.API;

namespace Zenledex.API.Example
{
    /// <summary>
    /// Reads the server address and the current version from the command line, then prints the
    /// results of a GET request, a connection check and an update check.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Without arguments, the server and the version fall back to these fixed values.
            string server = args.Length > 0 ? args[0] : "http://zenledex.example/";
            string currentVersion = args.Length > 1 ? args[1] : "1.0.0.0";

            // Waiting on Result blocks Main until the request's body has arrived.
            string body = HttpTools.GetAsync(server).Result;
            Console.WriteLine("GET {0}: {1}", server, body);
            Console.WriteLine("CheckConnections({0}): {1}", server, Networking.CheckConnections(server));

            // Null means no newer version, and the message below covers that case.
            LauncherVersion newer = VersionChecker.IsUpdateAvailable(currentVersion);
            Console.WriteLine(newer == null
                ? string.Format("IsUpdateAvailable({0}): no newer version", currentVersion)
                : string.Format("IsUpdateAvailable({0}): {1} from {2:yyyy-MM-dd} at {3}", currentVersion, newer.VersionNumber, newer.Added, newer.VersionUrl));
        }
    }
}
