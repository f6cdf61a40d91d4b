using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;
using log4net;
using Xunit;
using Zenledex.CylaTraUpdater;
using Zenledex.CylaTraUpdater.HelperTools;

namespace Suite.Tests
{
    /// <summary>The updater's steps that touch no WPF type.</summary>
    public class UpdaterTests : IClassFixture<StandInServer>
    {
        /// <summary>
        /// The shared fixture, used for URLs from the server's release list.
        /// </summary>
        private readonly StandInServer standIn;

        public UpdaterTests(StandInServer standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void Logging_writes_the_updater_log()
        {
            Logging.InitializeLogger();
            string mark = "updater log " + Guid.NewGuid();

            LogManager.GetLogger(typeof(UpdaterTests)).Info(mark);
            // Waits up to 1000 ms for buffered entries to reach the file before it is read.
            LogManager.Flush(1000);

            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zenledex", "CylaTra", "Updater.log");
            // FileShare.ReadWrite lets the file open while the logger may still hold it for
            // writing.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains(mark, reader.ReadToEnd());
        }

        [Fact]
        public async Task Downloader_fetches_the_release_zip_with_its_progress()
        {
            var viewModel = new DownloadWindowViewModel();
            var downloader = new Downloader(viewModel);
            string url = standIn.Server.NewestAbove("1.0.0.0").VersionUrl;

            string zip = await downloader.DownloadUpdate(url);

            Assert.True(downloader.IsCompleted);
            Assert.Equal(100, viewModel.CurrentProgress);
            Assert.EndsWith("CylaTra_1.1.0.0.zip", zip);
            using (ZipArchive archive = ZipFile.OpenRead(zip))
                Assert.Equal("release.txt", archive.Entries[0].FullName);
        }

        [Fact]
        public async Task Downloader_fails_for_a_release_the_server_does_not_have()
        {
            var downloader = new Downloader(new DownloadWindowViewModel());
            // Swapping the version makes the URL name a release the server lacks, and the error
            // reaches the caller as WebException.
            string url = standIn.Server.NewestAbove("1.0.0.0").VersionUrl.Replace("1.1.0.0", "9.9.9.9");

            await Assert.ThrowsAsync<WebException>(() => downloader.DownloadUpdate(url));
        }

        [Fact]
        public void FileOps_copies_the_new_files_over_the_old_ones()
        {
            string source = Temp.Folder(), target = Temp.Folder();
            Directory.CreateDirectory(Path.Combine(source, "Updater_tmp"));
            File.WriteAllText(Path.Combine(source, "Updater_tmp", "CylaTraUpdater.exe"), "new updater");
            File.WriteAllText(Path.Combine(source, "CylaTra.exe"), "new launcher");
            File.WriteAllText(Path.Combine(target, "CylaTra.exe"), "old launcher");

            // The copy descends into Updater_tmp and overwrites files of the same name because the
            // last argument is true.
            FileOps.CopyFilesRecursively(new DirectoryInfo(source), new DirectoryInfo(target), true);

            Assert.Equal("new launcher", File.ReadAllText(Path.Combine(target, "CylaTra.exe")));
            Assert.Equal("new updater", File.ReadAllText(Path.Combine(target, "Updater_tmp", "CylaTraUpdater.exe")));
            // With overwrite false, the files now present in the target make the copy throw
            // IOException.
            Assert.Throws<IOException>(() => FileOps.CopyFilesRecursively(new DirectoryInfo(source), new DirectoryInfo(target), false));
        }

        [Fact]
        public void ProcessHelper_waits_for_the_launcher_to_close()
        {
            // A launcher stand-in that closes by itself within a second.
            string launcher = Path.Combine(Temp.Folder(), "cylatra-test");
            // The copy runs as its own process name, so ProcessHelper can find it by name.
            File.Copy("/bin/sleep", launcher);
            File.SetAttributes(launcher, FileAttributes.Normal);
            Process.Start("chmod", "+x " + launcher).WaitForExit();
            // Runs for one second and then exits by itself.
            Process.Start(launcher, "1");
            var helper = new ProcessHelper("cylatra-test");
            // Polls for up to 40 × 50 ms = 2 s until the process is visible.
            for (int i = 0; i < 40 && !helper.IsProcessRunning(); i++)
                System.Threading.Thread.Sleep(50);

            Assert.True(helper.IsProcessRunning());
            // True means the process is gone, which the next assert checks.
            Assert.True(helper.KillLauncherProcess());
            Assert.False(helper.IsProcessRunning());
        }

        [Fact]
        public void ProcessHelper_reports_success_without_a_launcher_process()
        {
            var helper = new ProcessHelper("no-such-launcher");

            Assert.False(helper.IsProcessRunning());
            // With no matching process, there is nothing to wait for, and the result is still
            // true.
            Assert.True(helper.KillLauncherProcess());
        }
    }
}
