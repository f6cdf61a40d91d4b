/*
 * Starts the updater: it sets up logging and error reporting, reads the command-line switches as
 * pairs and applies the requested UI language. When the configured server is reachable and a newer
 * launcher version exists, it hands that version to Updater and exits with Updater's result code.
 * With no connection or no update, the exit code stays 0. A wrong argument count or a missing
 * /currentversion exits with -1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Zenledex.API;
using Zenledex.CylaTraUpdater.HelperTools;
using Zenledex.CylaTraUpdater.Properties;
using log4net;

namespace Zenledex.CylaTraUpdater
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            // Registered before anything else runs, so later failures on the UI thread are shown
            // and logged.
            this.Dispatcher.UnhandledException += HandleUnhandledExceptions;

            Logging.InitializeLogger();

            int returnCode = 0;
            log.Info("Application started.");

            // Arguments are switch/value pairs, so only one or two pairs are accepted; the even
            // count also keeps GetCmdArgs from reading past the end of the array.
            if (e.Args.Count() != 4 && e.Args.Count() != 2)
            {
                log.Error("Invalid number of command line args. Shutting down.");
                Shutdown(-1);
                return;
            }

            Dictionary<string, string> cmdArgs = GetCmdArgs(e);

            cmdArgs.TryGetValue("/Lang", out string lang);
            if (string.IsNullOrWhiteSpace(lang))
            {
                log.Debug("/Lang command line arg not set. Using current thread culture.");
                // Falls back to the culture name of the running thread, such as en-US.
                lang = Thread.CurrentThread.CurrentCulture.ToString();
            }
            SelectCulture(lang);

            cmdArgs.TryGetValue("/currentversion", out string clientVersionStr);
            if (string.IsNullOrWhiteSpace(clientVersionStr))
            {
                log.Error("/currentversion command line arg missing. Shutting down.");
                Shutdown(-1);
                return;
            }

            // check for internet connection
            if (Networking.CheckConnections(Settings.Default.zenledexServer))
            {
                log.Info("Connection to zenledex servers established.");

                // check for new version
                LauncherVersion newVersion = API.VersionChecker.IsUpdateAvailable(clientVersionStr);
                // A null result means no newer version, and returnCode then stays 0.
                if (newVersion != null)
                {
                    log.Info("Update available.");

                    Updater updater = new Updater();
                    returnCode = await updater.DoUpdate(newVersion);

                }
            }

            Shutdown(returnCode);
        }

        private static void SelectCulture(string culture)
        {
            if (string.IsNullOrWhiteSpace(culture))
                return;

            // Copied to a list so the merged collection can be changed below while the found
            // dictionary is still held.
            IList<ResourceDictionary> dictionaryList = Application.Current.Resources.MergedDictionaries.ToList();
            string requestedCulture = string.Format("Resources/Lang.{0}.xaml", culture);
            ResourceDictionary resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            if (resourceDictionary == null)
            {
                requestedCulture = @"Resources/Lang.xaml";
                resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            }
            if (resourceDictionary != null)
            {
                // Removing and re-adding moves the dictionary to the end of the list; WPF searches
                // merged dictionaries from last to first, so its keys take priority.
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        }

        private static Dictionary<string, string> GetCmdArgs(StartupEventArgs startupEvent)
        {
            // Keys compare case-insensitively, so /lang matches /Lang; a switch given twice makes
            // Add throw.
            Dictionary<string, string> args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);


            string[] splitted = startupEvent.Args;
            // Steps by two: the arguments /currentversion abc /Lang de become the pairs
            // /currentversion→abc and /Lang→de.
            for (int i = 0; i < splitted.Length; i += 2)
            {
                args.Add(splitted[i], splitted[i + 1]);
            }

            return args;
        }


        private void HandleUnhandledExceptions(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            // Thread aborts get no dialog and no log entry.
            if (args.Exception is ThreadAbortException)
                return;

            MessageBox.Show(args.Exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);

            log.Error(args.Exception);
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            log.Info("Application shut down.");
        }
    }
}
