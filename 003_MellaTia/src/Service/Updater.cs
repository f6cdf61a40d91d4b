/*
 * Checks a server for a newer launcher version and starts the separate updater program with the
 * current version and language. It also swaps in a newly delivered updater folder. Both paths are
 * fixed at construction from the application base directory, and ServerVersion is set only when a
 * check finds an update.
 */
using Zenledex.API;
using MellaTia.Models;
using MellaTia.Models.Enums;
using System;
using System.IO;

namespace MellaTia.Service
{
    public class Updater
    {
        private readonly string pathToApp;
        private readonly string pathToUpdater;

        public Updater()
        {
            pathToApp = AppContext.BaseDirectory;
            pathToUpdater = Path.Combine(pathToApp, "Updater");
        }

        public string ServerVersion { get; private set; }

        public bool IsUpdateAvailable(string currentVersion)
        {
            bool updateAvailable = false;
            // An unreachable server or a null result from VersionChecker both mean no update, and
            // ServerVersion then keeps its earlier value.
            if (Networking.CheckConnections(Properties.Settings.Default.zenledexServer))
            {
                LauncherVersion launcherVersion = VersionChecker.IsUpdateAvailable(currentVersion);
                if (launcherVersion != null)
                {
                    ServerVersion = launcherVersion.VersionNumber;
                    updateAvailable = launcherVersion != null;
                }
            }
            return updateAvailable;
        }

        public void DownloadUpdate(string currentVersion, string currentLanguage)
        {
            // Passes the current version and language as switches to the updater executable inside
            // the Updater folder.
            string launch = $"/currentversion {currentVersion} /lang {currentLanguage}";
            string pathToUpdate = Path.Combine(pathToUpdater, "CylaTraUpdater.exe");
            new ThreadCreator(pathToUpdate, launch);
        }

        public void CleanupUpdaterDir()
        {
            string pathToUpdaterTmp = Path.Combine(pathToApp, "Updater_tmp");
            if (Directory.Exists(pathToApp))
            {
                if (Directory.Exists(pathToUpdaterTmp))
                {
                    if (Directory.Exists(pathToUpdater))
                    {
                        // The old folder is deleted recursively first, because Directory.Move
                        // fails when the destination already exists.
                        Directory.Delete(pathToUpdater, true);
                    }
                    Directory.Move(pathToUpdaterTmp, pathToUpdater);
                }
            }
        }
    }
}
