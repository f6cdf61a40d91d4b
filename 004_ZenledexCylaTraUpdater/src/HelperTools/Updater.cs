using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading.Tasks;
using Zenledex.API;
using Zenledex.CylaTraUpdater.Properties;
using log4net;

namespace Zenledex.CylaTraUpdater.HelperTools
{
    /// <summary>
    /// Replaces the launcher installation with the downloaded package while this updater runs from
    /// the UpdaterSubDir folder inside it.
    /// </summary>
    public class Updater
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Updater));


        public string UpdaterSubDir { get; private set; } = "";

        public string LauncherExePath { get; private set; }



        public Updater()
        {
            UpdaterSubDir = Settings.Default.updaterSubDirectory;
        }

        /// <summary>
        /// Returns -1 when a step after the download fails and 0 otherwise, including when the
        /// download did not complete. The package is renamed before the launcher is closed, and
        /// files are deleted only after it has exited. GetLauncherDir sets LauncherExePath, which
        /// Process.Start needs.
        /// </summary>
        public async Task<int> DoUpdate(LauncherVersion newVersion)
        {

            DownloadWindowViewModel viewModel = new DownloadWindowViewModel();
            Downloader downloader = new Downloader(viewModel);

            // Show download progress window.
            DownloadWindow window = new DownloadWindow(viewModel);
            window.Show();

            // Download update in the background
            string zipFile = await downloader.DownloadUpdate(newVersion.VersionUrl);

            if (downloader.IsCompleted)
            {
                //Unzip download
                string unzippedPath = ExtractUpdate(zipFile);

                // If new UpdaterSubDir was present in download, rename it
                try
                {
                    // Moves the package's updater folder aside so the copy does not write into the
                    // folder this process runs from.
                    RenameUpdaterDir(unzippedPath);
                }
                catch (Exception e)
                {
                    log.Error(e);
                    return -1;
                }

                // Kill process
                ProcessHelper processHelper = new ProcessHelper(Settings.Default.launcherProcessName);
                if (!processHelper.KillLauncherProcess())
                {
                    // Could not shut down process... 
                    log.Error("Could not kill launcher process.");
                    return -1;
                };

                // Delete local files, keeping updater folder
                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string launcherDir = GetLauncherDir(assemblyPath);
                if (string.IsNullOrWhiteSpace(launcherDir))
                    return -1;

                try
                {
                    // A failure partway leaves the launcher folder partly deleted before -1 is
                    // returned.
                    DeleteLauncherFiles(launcherDir);
                }
                catch (Exception e)
                {
                    log.Error(e);
                    return -1;
                }

                // Copy new files in folder (also .exe)
                try
                {
                    CopyUpdateFiles(unzippedPath, launcherDir);
                }
                catch (Exception e)
                {
                    log.Error(e);
                    return -1;
                }


                // Start new .exe
                if (!string.IsNullOrWhiteSpace(LauncherExePath))
                    Process.Start(LauncherExePath);
            }
            
            return 0;

        }

        /// <summary>
        /// With a non-empty UpdaterSubDir, the launcher folder is the parent, e.g. C:\App\Updater
        /// gives C:\App. Returns null when the launcher exe is not there.
        /// </summary>
        private string GetLauncherDir(string updaterPath)
        {
            DirectoryInfo updaterDir = new DirectoryInfo(updaterPath);
            // check if updater is subdir or not
            if (!string.IsNullOrWhiteSpace(UpdaterSubDir))
            {
                updaterDir = Directory.GetParent(updaterDir.FullName);
            }
            string exeName = Settings.Default.launcherExeName;
            string pathWithExe = Path.Combine(updaterDir.FullName, exeName);

            if (File.Exists(pathWithExe))
            {
                LauncherExePath = pathWithExe;
                return updaterDir.FullName;
            }
            else
            {
                log.Error("'" + exeName + "' not found in '" + pathWithExe + "'.");
            }

            return null;
        }

        /// <summary>
        /// Every top-level file is deleted. Only a subdirectory named like UpdaterSubDir, compared
        /// case-insensitively, survives.
        /// </summary>
        private void DeleteLauncherFiles(string launcherDir)
        {
            // Delete local files, keeping updater folder
            string[] files = Directory.GetFiles(launcherDir);
            string[] subDirs = Directory.GetDirectories(launcherDir);

            foreach (string file in files)
            {
                File.Delete(file);
            }

            foreach (string subDir in subDirs)
            {
                DirectoryInfo info = new DirectoryInfo(subDir);
                if (!info.Name.Equals(UpdaterSubDir, StringComparison.OrdinalIgnoreCase))
                {
                    info.Delete(true);
                }
            }
        }

        private void CopyUpdateFiles(string extractPath, string launcherPath)
        {

            DirectoryInfo sourceDir = new DirectoryInfo(extractPath);
            DirectoryInfo targetDir = new DirectoryInfo(launcherPath);

            FileOps.CopyFilesRecursively(sourceDir, targetDir, true);
        }

        /// <summary>
        /// Renames the updater directory in downloaded files to append "_tmp". This ensures, that updater can delete all local files of launcher folder 
        /// without locking itself in a directory. After the launcher is copied, the updater can be terminated.
        /// </summary>
        /// <param name="extractPath">Folder into which the updater files were extracted.</param>
        /// <returns>True if folder name was renamed, false if not.</returns>
        private bool RenameUpdaterDir(string extractPath)
        {
            string dirName = UpdaterSubDir;

            string pathSource = Path.Combine(extractPath, dirName);
            string pathTarget = Path.Combine(extractPath, dirName + "_tmp");
            // An existing "_tmp" folder is removed only when it holds a file named like this
            // executable. Otherwise Move below throws, and DoUpdate returns -1.
            if (Directory.Exists(pathTarget))
            {
                string executingAssemblyName = AppDomain.CurrentDomain.FriendlyName;
                if (File.Exists(Path.Combine(pathTarget, executingAssemblyName)))
                {
                    Directory.Delete(pathTarget, true);
                }                
            }            

            if (Directory.Exists(pathSource))
            {
                Directory.Move(pathSource, pathTarget);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Extracts into a second temp directory, then deletes the download directory along with
        /// the zip.
        /// </summary>
        private string ExtractUpdate(string zipFileSource)
        {
            string tempPath = FileOps.GetTemporaryDirectory();

            ZipFile.ExtractToDirectory(zipFileSource, tempPath);

            // delete temp file & directory
            Directory.Delete(Path.GetDirectoryName(zipFileSource), true);

            return tempPath;
        }

    }
}
